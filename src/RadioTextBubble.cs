/*
 * Plays a looping radio. NextSentence cycles spoken lines with audio and text regardless of
 * channel, and NextChannel steps through four channels. Update mutes or shows each source so that
 * only the selected channel is heard.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RadioTextBubble : MonoBehaviour
{
    public SpriteRenderer textBg;
    public TextMeshPro textMesh;
    public string[] sentences;
    private float textSizeX;
    /// <summary>
    /// It is incremented before use, so from 0 the first line played is index 1. It wraps to 0 at
    /// totalSentences; with 5 lines the order is 1, 2, 3, 4, 0, 1.
    /// </summary>
    public int sentenceNumber;
    public AudioClip[] sentenceAudio;
    public AudioSource audioSource;
    public int totalSentences;
    public int channelNumber;
    public AudioSource radiostatic;
    public AudioSource music1;
    public AudioSource music2;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine yields on its wait before it reads any field, so the resets below still
        // happen before the first line.
        StartCoroutine(NextSentence());
        channelNumber = 0;
        sentenceNumber = 0;
        music1.Play();
        music1.loop = true;
        music2.Play();
        music2.loop = true;
    }

    void Setup(string text)
    {
        textMesh.SetText(text);
        textMesh.ForceMeshUpdate();
        Vector2 textSize = textMesh.GetRenderedValues(false);
        Vector2 padding = new Vector2(.3f, .15f);
        textBg.size = textSize + padding;
        textSizeX = textSize.x;
    }
    IEnumerator NextSentence()
    {
        // The wait is 1.25 seconds per unit of the last line's rendered width.
        yield return new WaitForSeconds(textSizeX * 1.25f);
        sentenceNumber++;
        if (sentenceNumber >= totalSentences)
        {
            sentenceNumber = 0;
        }
        // The clip plays on every channel; what silences it off channel 0 is the zero volume
        // Update sets.
        audioSource.PlayOneShot(sentenceAudio[sentenceNumber], 0.4f);
        // The text changes only on channel 0, so switching back shows the previous line until the
        // next one arrives.
        if (channelNumber == 0)
        {
            Setup(sentences[sentenceNumber]);
        }
        StartCoroutine(NextSentence());
    }

    public void NextChannel()
    {
        channelNumber++;
        // Wraps after 3: channel 0 is speech, 1 and 2 are music, and 3 is the only one where
        // static is silent.
        if (channelNumber >= 4)
        {
            channelNumber = 0;
        }
    }
    
    void Update()
    {
        if (channelNumber == 0)
        {
            audioSource.volume = 0.7f; 
            textBg.enabled = true;
            textMesh.enabled = true;

        }
        else
        {
            audioSource.volume = 0; 
            textBg.enabled = false;
            textMesh.enabled = false;

        }


        if (channelNumber == 1)
        {
            music1.volume = 0.25f;
        }
        else
        {
            music1.volume = 0f;
        }


        if (channelNumber == 2)
        {
            music2.volume = 0.25f;
        }
        else
        {
            music2.volume= 0f;
        }


        // Static plays at 0.2 on channels 0 to 2 and is muted on channel 3.
        if (channelNumber == 3)
        {
            radiostatic.volume = 0;
        }
        else
        {
            radiostatic.volume = 0.2f;
        }
    }
}
