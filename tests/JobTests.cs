/*
 * Checks the game by playing typed commands through Program.Play and reading back what it prints.
 * Play captures the console, splits each "time who: what" line into a Line record, and the helpers
 * filter lines by speaker and message prefix or take their times and gaps. Console.SetOut and the
 * Engine's static state are shared by every run, which is why the assembly attribute turns off
 * parallel test runs. After a run, GameObject.Find still sees that run's objects, and some tests
 * rely on it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game played from the example's scenes, as a player would type it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// One printed line: the engine time in seconds, the object or class name, and the message.
    /// </summary>
    record Line(double time, string who, string what);

    static Line[] Play(string commands)
    {
        var output = new StringWriter();
        // Output is redirected before playing and is not restored, so each test installs its own
        // writer.
        Console.SetOut(output);
        Program.Play(new StringReader(commands));
        // Text before the first space is the time, text up to the first ": " is the speaker, and
        // the rest is the message; "2.50 Fader: Quitting True" gives (2.5, "Fader", "Quitting
        // True").
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => new Line(
            double.Parse(line[..line.IndexOf(' ')], CultureInfo.InvariantCulture),
            line[(line.IndexOf(' ') + 1)..line.IndexOf(": ")], line[(line.IndexOf(": ") + 2)..])).ToArray();
    }

    static Line[] Level(string commands)
    {
        // StartGame takes one frame, so the level's commands begin with Level01 already loaded and
        // started.
        return Play("send Menu StartGame\n" + commands);
    }

    static IEnumerable<Line> By(Line[] lines, string who, string start)
    {
        // A prefix match; the default empty start matches every line of that speaker.
        return lines.Where(line => line.who == who && line.what.StartsWith(start));
    }

    static string[] Said(Line[] lines, string who, string start = "")
    {
        return By(lines, who, start).Select(line => line.what).ToArray();
    }

    static double[] Times(Line[] lines, string who, string start)
    {
        return By(lines, who, start).Select(line => line.time).ToArray();
    }

    /// <summary>
    /// The seconds between the lines, each within a frame of those expected.
    /// </summary>
    static void Gaps(double[] expected, Line[] lines, string who, string start)
    {
        var times = Times(lines, who, start);
        // n matching lines give n - 1 gaps, so the counts must agree before the gaps are compared.
        Assert.Equal(expected.Length, times.Length - 1);
        for (int index = 0; index < expected.Length; index++)
        {
            // The tolerance of 0.021 is just over one 0.02 frame.
            Assert.Equal(expected[index], times[index + 1] - times[index], 0.021);
        }
    }

    [Fact]
    public void MenuHidesItsSubmenusAtStart()
    {
        // Even empty input gets Play's first frame, in which the Menu's Start hides both submenus.
        var lines = Play("");
        Assert.Equal(new[] { "hidden" }, Said(lines, "SettingsMenu"));
        Assert.Equal(new[] { "hidden" }, Said(lines, "AboutMenu"));
    }

    [Fact]
    public void StartGameLoadsLevel01()
    {
        Assert.Contains("scene Level01 loaded", Said(Level(""), "SceneManager"));
        // Find reads the objects left by the run; Menu is gone because LoadScene cleared the list.
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void QuitGameEndsTheProgram()
    {
        // The StartGame line is never run, because Play stops reading once quit is set.
        var lines = Play("send Menu QuitGame\nsend Menu StartGame");
        Assert.Equal(new[] { "quit" }, Said(lines, "Application"));
        Assert.Equal(new[] { "scene Menu loaded" }, Said(lines, "SceneManager"));
    }

    [Fact]
    public void VolumeSliderSetsTheMixerInDecibels()
    {
        var lines = Play("send VolumeSlider SetVolume 0.5\nsend VolumeSlider SetVolume 1\nsend VolumeSlider SetVolume 0.1");
        // In decibels, 20 × log10(0.5) ≈ -6.02, log10(1) gives 0, and 0.1 gives -20.
        Assert.Equal(new[] { "MasterVolume -6.02", "MasterVolume 0", "MasterVolume -20" }, Said(lines, "Mixer"));
    }

    [Fact]
    public void HoldingEscapeTwoSecondsQuits()
    {
        // "wait 2.5" runs 125 frames; quitting stops the loop, so the FootStep line never reaches
        // the Player.
        var held = Level("down Escape\nwait 2.5\nsend Player FootStep");
        Assert.Equal(new[] { "visible False", "lockState Locked" }, Said(held, "Cursor"));
        Assert.Equal(new[] { "Quitting True" }, Said(held, "Fader"));
        Assert.Equal(new[] { "Exit Successfull" }, Said(held, "Debug"));
        Assert.Equal(2, Times(held, "Application", "quit")[0] - Times(held, "Fader", "Quitting")[0], 0.021);
        Assert.Empty(Said(held, "Player"));

        // Each hold lasts 1.9 s, short of 2, and the release in between turns Quitting off, so
        // nothing quits.
        var released = Level("down Escape\nwait 1.9\nup Escape\nwait 1\ndown Escape\nwait 1.9");
        Assert.Equal(new[] { "Quitting True", "Quitting False", "Quitting True" }, Said(released, "Fader"));
        Assert.Empty(Said(released, "Application"));
    }

    [Fact]
    public void WalkingSetsVelocityAndAnimation()
    {
        var lines = Level("down D\nwait 0.5\nup D\nwait 0.1\ndown A\nwait 0.5\nup A\nwait 0.1");
        Assert.Equal(new[] { "velocity (0.4, 0)", "HorizontalAnimator 1", "velocity (0, 0)", "HorizontalAnimator 0",
            "velocity (-0.4, 0)", "HorizontalAnimator -1", "velocity (0, 0)", "HorizontalAnimator 0" }, Said(lines, "Player"));
    }

    [Fact]
    public void ClimbingOnlyOnTheLadder()
    {
        // Climbing prints only after entering the ladder; leaving restores gravity 1 and stops the
        // vertical animation.
        var lines = Level("enter Ladder\ndown W\nwait 0.5\ndown D\nwait 0.1\nexit Ladder\nwait 0.1");
        Assert.Equal(new[] { "gravityScale 0", "velocity (0, 0.4)", "VerticalAnimator 1", "velocity (0.4, 0.4)",
            "gravityScale 1", "VerticalAnimator 0", "velocity (0.4, 0)", "HorizontalAnimator 1" }, Said(lines, "Player"));

        // Away from the ladder, W and S make the Player print nothing at all.
        Assert.Empty(Said(Level("down W\nwait 0.5\ndown S\nwait 0.5"), "Player"));
    }

    [Fact]
    public void FootStepPlaysTheFootstepSound()
    {
        Assert.Equal(new[] { "plays footstep" }, Said(Level("send Player FootStep"), "Player"));
    }

    [Fact]
    public void RailingsArePassableOnlyWhileThePlayerIsOnTheStairs()
    {
        // With Player as the entering object the railings become triggers; with Railing itself as
        // the other object, both colliders print False.
        var lines = Level("enter Stairs\nexit Stairs\nenter Stairs Railing\nexit Stairs Railing");
        Assert.Equal(new[] { "isTrigger True", "isTrigger True", "isTrigger False", "isTrigger False" }, Said(lines, "Railing"));
    }

    [Fact]
    public void LightSwitchTogglesTheLampInRangeOnly()
    {
        // The first E press, before entering, and the last, after leaving, toggle nothing.
        var lines = Level("down E\nup E\nenter LightSwitch\ndown E\nup E\ndown E\nup E\nexit LightSwitch\ndown E");
        Assert.Equal(new[] { "hidden", "shown", "hidden" }, Said(lines, "Lamp"));
        Assert.Equal(new[] { "plays switch on", "plays switch off" }, Said(lines, "LightSwitch"));
    }

    [Fact]
    public void TvCyclesNewsOffAndStatic()
    {
        var lines = Level("wait 3\nenter TvSwitch\ndown E\nup E\nwait 3\ndown E\nup E\ndown E\nup E");
        Assert.Equal(new[] { "text \"News line 1\"", "text \"News line 2\"", "text \"News line 3\"", "enabled False", "enabled True" }, Said(lines, "TvText"));
        Assert.Equal(new[] { "plays News line 1 at 0.4", "plays News line 2 at 0.4", "plays News line 3 at 0.4" }, Said(lines, "Tv", "plays News").Take(3));
        // Three news lines give two gaps of 1.375 s each.
        Gaps(new[] { 1.375, 1.375 }, lines, "TvText", "text");
        Assert.Equal(new[] { "news volume 0.7", "NewsOn True", "static volume 0", "TvOff True", "news volume 0", "NewsOn False",
            "TvOff False", "StaticOn True", "static volume 0.2", "news volume 0.7", "NewsOn True", "StaticOn False", "static volume 0" },
            Said(lines, "Tv").Where(what => !what.StartsWith("plays")));
        Assert.Equal(3, Said(lines, "TvSwitch", "plays switch").Length);
    }

    [Fact]
    public void RadioCyclesNewsTwoMusicsAndSilence()
    {
        var lines = Level("enter RadioSwitch\ndown E\nup E\ndown E\nup E\ndown E\nup E\ndown E\nup E");
        Assert.Equal(new[] { "text \"Radio news line 1\"", "enabled False", "enabled True" }, Said(lines, "RadioText"));
        Assert.Equal(new[] { "plays music 1", "music 1 loop True", "plays music 2", "music 2 loop True",
            "radio news volume 0.7", "music 1 volume 0", "music 2 volume 0", "radio static volume 0.2", "plays Radio news line 1 at 0.4",
            "radio news volume 0", "music 1 volume 0.25", "music 1 volume 0", "music 2 volume 0.25",
            "music 2 volume 0", "radio static volume 0", "radio news volume 0.7", "radio static volume 0.2" }, Said(lines, "Radio"));
        Assert.Equal(4, Said(lines, "RadioSwitch", "plays switch").Length);
    }

    [Fact]
    public void DoorKnocksThenTalksThroughToDev()
    {
        // Both knocks fall 0.02 past a whole minute, the time at which the level's first frame
        // runs after the Menu's frame at 0.
        Assert.Equal(new[] { 60.02, 120.02 }, Times(Level("wait 121"), "Door", "plays knock"));

        var lines = Level("wait 61\nenter Door\nwait 5\nexit Door\nenter Door\nwait 55");
        Assert.Equal(Enumerable.Range(1, 12).Select(number => "text \"Door line " + number + "\""), Said(lines, "DoorText", "text"));
        Gaps(new[] { 3.0, 3, 3, 6, 3, 3, 6, 3, 3, 3, 3 }, lines, "DoorText", "text");
        Assert.Equal(new[] { "plays knock", "plays locked", "plays psst" }, Said(lines, "Door"));
        Assert.Equal(5, Times(lines, "Door", "plays psst")[0] - Times(lines, "DoorBubble", "hidden").Last(), 0.021);
        Assert.Equal(new[] { "hidden", "shown" }, Said(lines, "Dev"));
        Assert.DoesNotContain(lines, line => line.what.Contains("Exception"));

        // Entering the door before the first knock makes no door sound, and DoorText is shown only
        // after 120 s.
        var early = Level("wait 10\nenter Door\nwait 55\nexit Door\nwait 60\nenter Door\nwait 4");
        Assert.Empty(Said(early, "Door"));
        Assert.Equal(new[] { "hidden", "shown" }, Said(early, "DoorText").Take(2));
        Assert.True(early.Single(line => line.what == "shown" && line.who == "DoorText").time > 120);
    }

    [Fact]
    public void DevTalksOnceThroughHisLines()
    {
        var lines = Level("wait 61\nenter Door\nwait 48\nenter Dev\nwait 1\nexit Dev\nenter Dev\nwait 30");
        var said = Said(lines, "DevText", "text");
        Assert.Equal(Enumerable.Range(0, 13).Select(number => "text \"Dev line " + number + "\""), said);
        Gaps(said.SkipLast(1).Select(text => 0.15 * (text.Length - 7)).ToArray(), lines, "DevText", "text");
        // DevBubble is hidden at start, shown for the talk, and hidden again after the last line.
        Assert.Equal(new[] { "hidden", "shown", "hidden" }, Said(lines, "DevBubble"));
        Assert.DoesNotContain(lines, line => line.what.Contains("Exception"));
    }
}
