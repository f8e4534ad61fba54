/*
 * Turns a target object on and off with E while the player is inside the trigger, playing the on
 * or off sound. The target starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class LightSwitch : MonoBehaviour
{
    public bool inRange;
    public bool activated;
    /// <summary>
    /// This is the object being switched, not necessarily the one this component sits on; Start
    /// deactivates it.
    /// </summary>
    public GameObject gameObject;
    public AudioSource audioOn;
    public AudioSource audioOff;


    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(false);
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
        // Presses made outside the trigger are ignored.
        if (inRange == true)
        {
            // The two branches exclude each other, so one E press flips the state exactly once.
            if (activated == false)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    gameObject.SetActive(true);
                    activated = true;
                    audioOn.Play();
                }
            }
            else if (activated == true)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    gameObject.SetActive(false);
                    activated = false;
                    audioOff.Play();
                }
            }
        }
    }
}
