/*
 * Trigger zone for ladders. It tracks inRange and raises LadderEnter or LadderExit when an object
 * with PlayerMovement crosses the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class LadderController : MonoBehaviour
{
    public bool inRange;
    public UnityEvent LadderEnter;
    public UnityEvent LadderExit;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {       
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Colliders without PlayerMovement cause no state change and no event.
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = true;
            LadderEnter.Invoke();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = false;
            LadderExit.Invoke();
        }
    }
}
