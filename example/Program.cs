/*
 * Drives the stub engine from text commands. Play registers the two scene builders, loads Menu and
 * runs one frame so every Start has run. It then reads a line at a time until input ends or
 * Application.Quit sets Engine.quit. Run acts on the first word of each line (down, up, enter,
 * exit, send, wait) and then advances time. BuildMenu and BuildLevel01 create named objects and
 * set the scripts' fields by hand, through helpers for sounds, events, switches, text bubbles and
 * placeholder lines. Names matter: commands find objects by name, and every print is tagged with
 * its object's name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the host's part: builds the Menu and Level01 scenes wired as the inspector would, starts in
/// Menu and plays the commands read one a line; each command takes a frame, wait as many as its time.
/// </summary>
public static class Program
{
    /// <summary>
    /// Reads commands from standard input until it ends or the game quits.
    /// </summary>
    public static void Main()
    {
        Play(Console.In);
    }

    public static void Play(TextReader input)
    {
        // Engine state is static, so Reset clears whatever an earlier Play left behind; tests call
        // Play many times in one process.
        Engine.Reset();
        // The builders must be registered before LoadScene, which looks the name up in
        // Engine.scenes and only prints an error for a missing one.
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Level01"] = BuildLevel01;
        SceneManager.LoadScene("Menu");
        // This first frame runs the Menu's Start calls, so their effects show even when the input
        // is empty.
        Engine.Frame();
        string line;
        // Checking quit first means that no line after a quitting command is read or run.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and one-word lines are skipped entirely and take no frame, so a bare
            // "wait" does nothing.
            if (word.Length > 1)
            {
                Run(word);
            }
        }
    }

    static void Run(string[] word)
    {
        // A first word not listed here, such as "wait", does nothing in the switch but still
        // advances time below.
        switch (word[0])
        {
            case "down":
                // Enum.Parse throws on a name that is not a KeyCode member, and the exception
                // leaves Play.
                Engine.Press(Enum.Parse<KeyCode>(word[1]));
                break;
            case "up":
                Engine.Release(Enum.Parse<KeyCode>(word[1]));
                break;
            case "enter":
            case "exit":
                var target = GameObject.Find(word[1]);
                // The second object defaults to Player. An unknown or inactive name makes Find
                // return null, and the call below then throws.
                var by = GameObject.Find(word.Length > 2 ? word[2] : "Player");
                var message = word[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                // Each side receives the other's Collider2D, so both objects hear the contact, as
                // they would in a real overlap.
                target.SendMessage(message, by.GetComponent<Collider2D>());
                by.SendMessage(message, target.GetComponent<Collider2D>());
                break;
            case "send":
                // An optional fourth word is passed as a float, for example "send VolumeSlider
                // SetVolume 0.5". Engine.Call passes nothing to a method that takes no parameters.
                GameObject.Find(word[1]).SendMessage(word[2], word.Length > 3 ? Number(word[3]) : null);
                break;
        }
        // wait N runs round(N / 0.02) frames, so "wait 2.5" runs 125. Every other command runs one
        // frame, in which a key pressed by "down" counts as GetKeyDown.
        Engine.Run(word[0] == "wait" ? Number(word[1]) : 0.02f);
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same way in every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void BuildMenu()
    {
        new GameObject("Menu").AddComponent<Menu>();
        new GameObject("SettingsMenu");
        new GameObject("AboutMenu");
        var volumeSlider = new GameObject("VolumeSlider").AddComponent<VolumeSlider>();
        // The mixer's name is what its prints are tagged with; the tests read them under "Mixer".
        volumeSlider.audioMixer = new AudioMixer { name = "Mixer" };
        volumeSlider.audioMixerString = "MasterVolume";
    }

    static void BuildLevel01()
    {
        var player = new GameObject("Player");
        var playerMovement = player.AddComponent<PlayerMovement>();
        playerMovement.rigidBody2D = player.AddComponent<Rigidbody2D>();
        playerMovement.animationVar = player.AddComponent<Animator>();
        Sound(player, "footstep");
        // Player needs a Collider2D because enter and exit hand it to the other object.
        player.AddComponent<BoxCollider2D>();

        var ladder = new GameObject("Ladder").AddComponent<LadderController>();
        // The ladder's events are forwarded to Player as messages.
        ladder.LadderEnter = Event(() => player.SendMessage("LadderEnter"));
        ladder.LadderExit = Event(() => player.SendMessage("LadderExit"));

        var railingObject = new GameObject("Railing");
        var railing = railingObject.AddComponent<Railing>();
        // Both colliders sit on one object, so each isTrigger change prints twice under "Railing".
        railing.railing1 = railingObject.AddComponent<BoxCollider2D>();
        railing.railing2 = railingObject.AddComponent<BoxCollider2D>();
        var stairs = new GameObject("Stairs").AddComponent<CollisionDetector>();
        stairs.ColliderEnter = Event(railing.ColliderEnter);
        stairs.ColliderExit = Event(railing.ColliderExit);

        var lightSwitchObject = new GameObject("LightSwitch");
        var lightSwitch = lightSwitchObject.AddComponent<LightSwitch>();
        lightSwitch.gameObject = new GameObject("Lamp");
        lightSwitch.audioOn = Sound(lightSwitchObject, "switch on");
        lightSwitch.audioOff = Sound(lightSwitchObject, "switch off");

        var tvObject = new GameObject("Tv");
        var tv = tvObject.AddComponent<Tv>();
        // Tv and Radio keep only the renderer and the text, so the two GameObjects are discarded.
        Bubble("Tv", out _, out tv.textBg, out _, out tv.textMesh);
        tv.sentences = Lines("News", 5);
        tv.sentenceAudio = Clips(tv.sentences);
        tv.totalSentences = tv.sentences.Length;
        tv.audioSource = Sound(tvObject, "news");
        tv.tvStaticNoise = Sound(tvObject, "static");
        tv.tvAnimator = tvObject.AddComponent<Animator>();
        Switch("TvSwitch", tv.NextChannel);

        var radioObject = new GameObject("Radio");
        var radio = radioObject.AddComponent<RadioTextBubble>();
        Bubble("Radio", out _, out radio.textBg, out _, out radio.textMesh);
        radio.sentences = Lines("Radio news", 4);
        radio.sentenceAudio = Clips(radio.sentences);
        radio.totalSentences = radio.sentences.Length;
        radio.audioSource = Sound(radioObject, "radio news");
        radio.radiostatic = Sound(radioObject, "radio static");
        radio.music1 = Sound(radioObject, "music 1");
        radio.music2 = Sound(radioObject, "music 2");
        Switch("RadioSwitch", radio.NextChannel);

        var doorObject = new GameObject("Door");
        var door = doorObject.AddComponent<DoorConv>();
        door.knock = Sound(doorObject, "knock");
        door.locked = Sound(doorObject, "locked");
        door.psst = Sound(doorObject, "psst");
        Bubble("Door", out door.textBgGO, out door.textBg, out door.textMeshGO, out door.textMesh);
        door.sentences = Lines("Door", 13);

        var devObject = new GameObject("Dev");
        var dev = devObject.AddComponent<DevTalk>();
        Bubble("Dev", out dev.textBgGO, out dev.textBg, out dev.textMeshGO, out dev.textMesh);
        dev.sentences = Lines("Dev", 13);
        dev.Dev = new GameObject("DevSprite");
        // door.Dev is the object named "Dev" that carries DevTalk, while dev.Dev is the separate
        // DevSprite object.
        door.Dev = devObject;

        var faderObject = new GameObject("Fader");
        faderObject.AddComponent<Fader>().animatorVar = faderObject.AddComponent<Animator>();
        // Fader and GameEvents share one Animator, so parameters set by GameEvents print under the
        // name "Fader".
        new GameObject("GameEvents").AddComponent<GameEvents>().animatorVar = faderObject.GetComponent<Animator>();
    }

    static UnityEvent Event(UnityAction call)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(call);
        return unityEvent;
    }

    /// <summary>
    /// The clip name becomes the text of every play, volume and loop print. Several sources on one
    /// object print under that object's name and are told apart by clip.
    /// </summary>
    static AudioSource Sound(GameObject owner, string clip)
    {
        var audioSource = owner.AddComponent<AudioSource>();
        audioSource.clip = new AudioClip { name = clip };
        return audioSource;
    }

    static void Switch(string name, UnityAction nextChannel)
    {
        var switchObject = new GameObject(name);
        var channelSwitch = switchObject.AddComponent<Switch>();
        channelSwitch.audioOn = Sound(switchObject, "switch");
        // Both sounds use the clip "switch", so on and off presses print the same line.
        channelSwitch.audioOff = Sound(switchObject, "switch");
        channelSwitch.NextChannel = Event(nextChannel);
    }

    static void Bubble(string owner, out GameObject bgObject, out SpriteRenderer bg, out GameObject textObject, out TextMeshPro text)
    {
        // Names are built from owner: "Door" gives DoorBubble and DoorText, the names the tests
        // look up.
        bgObject = new GameObject(owner + "Bubble");
        bg = bgObject.AddComponent<SpriteRenderer>();
        textObject = new GameObject(owner + "Text");
        text = textObject.AddComponent<TextMeshPro>();
    }

    /// <summary>
    /// Placeholder lines; the scenes' own text is not part of the scripts.
    /// </summary>
    static string[] Lines(string speaker, int count)
    {
        return Enumerable.Range(0, count).Select(number => speaker + " line " + number).ToArray();
    }

    static AudioClip[] Clips(string[] lines)
    {
        return lines.Select(line => new AudioClip { name = line }).ToArray();
    }
}
