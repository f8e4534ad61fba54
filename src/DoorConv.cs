/*
 * Drives a scripted door scene. Knock plays a knock every 60 seconds until the player touches the
 * trigger, and after the first minute it allows the conversation. The first player entry after
 * that runs Convo, which shows the sentences with pauses chosen in Update and plays the locked
 * sound at sentence 6. At sentence 12 Convo starts Spawn, which reveals Dev five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class DoorConv : MonoBehaviour
{
    public AudioSource knock;
    public AudioSource locked;
    public AudioSource psst;
    public bool inRange;
    public bool convoStarted;
    public bool convoCanStart;
    public bool convoBegun;
    public int sentenceNumber;
    public float waitTIme;
    public GameObject textBgGO;
    public GameObject textMeshGO;
    public GameObject Dev;
    public SpriteRenderer textBg;
    public TextMeshPro textMesh;
    public float textSizeX;
    public string[] sentences;
    public Collider2D collision;
    public UnityEvent SignalEnd;


    // Start is called before the first frame update
    void Start()
    {
        // Knock runs apart from the trigger, so its 60-second clock starts with the scene.
        StartCoroutine(Knock());
        inRange = false;
        convoStarted = false;
        textBgGO.SetActive(false);
        textMeshGO.SetActive(false);
        Dev.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            // This is set on any player entry, which stops Knock from scheduling more knocks.
            convoStarted = true;
            inRange = true;
            // The conversation starts once, after convoCanStart is set by the first 60-second
            // wait in Knock.
            if (convoCanStart == true && convoBegun == false)
            {
                convoBegun = true;
                StartCoroutine(Convo());
                textBgGO.SetActive(true);
                textMeshGO.SetActive(true);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = false;
        }
    }

    IEnumerator Knock()
    {
        yield return new WaitForSeconds(60);
        // Each run schedules another only while the player has not yet entered, and convoCanStart
        // is set whether it knocked or not.
        if (convoStarted == false)
        {
            knock.Play();
            StartCoroutine(Knock());
        }
        convoCanStart = true;
    }

    void Setup(string text)
    {
        textMesh.SetText(text);
        textMesh.ForceMeshUpdate();
        Vector2 textSize = textMesh.GetRenderedValues(false);
        Vector2 padding = new Vector2(0.3f, 0.15f);
        textBg.size = textSize + padding;
        textSizeX = textSize.x;
    }

    IEnumerator Convo()
    {
        // The new coroutine evaluates this wait at once, before Update has seen the new
        // sentenceNumber. So the 2 set while sentence 3 is showing holds sentence 4 on screen for
        // 6 seconds, and sentence 3 itself gets 3.
        yield return new WaitForSeconds(3* waitTIme);
        if (sentenceNumber == sentences.Length - 1)
        {
            yield break;
        }
        sentenceNumber++;
        Setup(sentences[sentenceNumber]);
        // Index 6 plays the locked sound and index 12 starts the delayed spawn; both need the
        // array to have enough entries to reach them.
        if (sentenceNumber == 6)
        {
            locked.Play();
        }
        if (sentenceNumber == 12)
        {
            StartCoroutine(Spawn());
        }
        StartCoroutine(Convo());
    }

    // Update is called once per frame
    void Update()
    {
        // waitTIme is 2 for indices 3 and 6 and 1 otherwise, which makes Convo's pause 6 or 3
        // seconds.
        if (sentenceNumber == 3)
        { waitTIme = 2f; }
        else if (sentenceNumber == 6)
        {
            waitTIme = 2f;
        }
        else
        { waitTIme = 1f; }

        // From index 12 onward the bubble is hidden, so the text set for sentence 12 is covered by
        // the next Update.
        if (sentenceNumber > 11)
        {
            textBgGO.SetActive(false);
            textMeshGO.SetActive(false);
        }
    }

    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(5);
        Dev.SetActive(true);
        psst.Play();
    }
}
