/*
 * Runs a speech bubble once per object. The first time the player enters the trigger, Convo steps
 * through the sentences on a timer, and Setup resizes the background sprite to fit each rendered
 * line. Update hides the bubble once the index passes 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class DevTalk : MonoBehaviour
{
    public bool inRange;
    public bool convoStart;
    /// <summary>
    /// Starts at -1 so that the first increment in Convo shows sentences[0].
    /// </summary>
    public int sentenceNumber = -1;
    public GameObject textBgGO;
    public GameObject textMeshGO;
    public GameObject Dev;
    public SpriteRenderer textBg;
    public TextMeshPro textMesh;
    public float textSizeX;
    public string[] sentences;
    public Collider2D collision;
    public UnityEvent initiateDev;


    // Start is called before the first frame update
    void Start()
    {
        inRange = false;
        convoStart = false;
        textBgGO.SetActive(false);
        textMeshGO.SetActive(false);
        Dev.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = true;
            // convoStart is never cleared, so entering the trigger again does not restart the
            // dialogue.
            if (convoStart == false)
            {
                convoStart = true;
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

    void Setup(string text)
    {
        textMesh.SetText(text);
        textMesh.ForceMeshUpdate();
        // The rendered bounds of the freshly rebuilt mesh give the text's width and height, and
        // the background adds 0.3 by 0.15 of padding around them.
        Vector2 textSize = textMesh.GetRenderedValues(false);
        Vector2 padding = new Vector2(0.3f, 0.15f);
        textBg.size = textSize + padding;
        textSizeX = textSize.x;
    }

    IEnumerator Convo()
    {
        // Each line stays up for 1.5 seconds per unit of rendered width, so a 4-unit line waits 6
        // seconds. The first wait uses whatever textSizeX holds before any Setup call.
        yield return new WaitForSeconds(textSizeX * 1.5f);
        if (sentenceNumber == sentences.Length - 1)
        {
            yield break;
        }
        sentenceNumber++;
        Setup(sentences[sentenceNumber]);
        // The coroutine restarts itself until the last sentence.
        StartCoroutine(Convo());
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the bubble from sentence index 12 onward, whatever the length of the array.
        if (sentenceNumber > 11)
        {
            textBgGO.SetActive(false);
            textMeshGO.SetActive(false);
        }
    }
}
