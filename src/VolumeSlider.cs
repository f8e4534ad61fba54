/*
 * Converts a linear slider value into decibels for the mixer parameter named by audioMixerString.
 */
using UnityEngine;
using UnityEngine.Audio;

public class VolumeSlider : MonoBehaviour
{
    public AudioMixer audioMixer;
    public string audioMixerString;
    public void SetVolume (float SliderValue)
    {
        // Uses 20 times log10: 1 gives 0 dB, 0.5 gives about -6 dB, and 0.1 gives -20 dB.
        audioMixer.SetFloat(audioMixerString, Mathf.Log10(SliderValue)*20);
    }
}
