/*
 * Runs a TV with three channels. NextSentence cycles news lines and their audio in the background
 * on its own timer, and NextChannel steps from 0 to 2 and back. Update maps the channel to
 * Animator flags, text visibility and volumes.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tv : MonoBehaviour
{
    public SpriteRenderer textBg;
    public TextMeshPro textMesh;
    public string[] sentences;
    private float textSizeX;
    public int sentenceNumber;
    public AudioClip[] sentenceAudio;
    public AudioSource audioSource;
    public int totalSentences;
    public int channelNumber;
    public AudioSource tvStaticNoise;
    public Animator tvAnimator;
    public bool animatorVar;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine yields on its wait before reading sentenceNumber, so the reset below
        // applies before the first increment.
        StartCoroutine(NextSentence());
        channelNumber = 0;
        sentenceNumber = 0;
        tvAnimator.SetBool("NewsOn", false);
        tvStaticNoise.Play();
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
        yield return new WaitForSeconds(textSizeX * 1.25f);
        // From 0 the first news line is index 1, and it wraps to 0 at totalSentences.
        sentenceNumber++;
        if (sentenceNumber >= totalSentences)
        {
            sentenceNumber = 0;
        }
        // The clip plays on every channel and is silenced only by the volume Update sets.
        audioSource.PlayOneShot(sentenceAudio[sentenceNumber], 0.4f);
        if (channelNumber == 0)
        {
            Setup(sentences[sentenceNumber]);
        }
        StartCoroutine(NextSentence());
    }

    public void NextChannel()
    {
        channelNumber++;
        // Presses cycle 0, 1, 2, 0.
        if (channelNumber > 2)
        {
            channelNumber = 0;
        }
    }
        
    void Update()
    {
        // Channel 1 sets TvOff; channel 0 sets NewsOn with text and speech; channel 2 sets
        // StaticOn with static at 0.2.
        if (channelNumber == 1)
        {
            tvAnimator.SetBool("TvOff", true);
        }
        else
        {
            tvAnimator.SetBool("TvOff", false);
        }
        if (channelNumber == 0)
        {
            audioSource.volume = 0.7f; 
            textBg.enabled = true;
            textMesh.enabled = true;
            tvAnimator.SetBool("NewsOn", true);

        }
        else
        {
            audioSource.volume = 0; 
            textBg.enabled = false;
            textMesh.enabled = false;
            tvAnimator.SetBool("NewsOn", false);

        }

        if (channelNumber == 2)
        {
            tvAnimator.SetBool("StaticOn", true);
            tvStaticNoise.volume = 0.2f;
        }
        else
        {
            tvAnimator.SetBool("StaticOn", false);
            tvStaticNoise.volume = 0;
        }
    }
}
