/*
 * Lets the player press E inside the trigger to raise NextChannel and play the audioOn sound, so
 * any listeners advance one step per press.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class Switch : MonoBehaviour
{
    public bool inRange;
    public bool activated;
    public AudioSource audioOn;
    public AudioSource audioOff;
    public UnityEvent NextChannel;

    // Start is called before the first frame update
    void Start()
    {
        activated = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = false;
        }
    }

    void Update()
    {
        if (inRange == true)
        {
            // GetKeyDown fires once per press, so holding E advances only one step.
            if (Input.GetKeyDown(KeyCode.E))
            {
                NextChannel.Invoke();
                audioOn.Play();
            }
        }
    }
}
