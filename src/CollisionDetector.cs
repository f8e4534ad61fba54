/*
 * Watches its 2D trigger for objects that carry a PlayerMovement component. It keeps inRange in
 * step and raises ColliderEnter or ColliderExit, so listeners set up in the scene react when the
 * player arrives or leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class CollisionDetector : MonoBehaviour
{
    public bool inRange;
    public UnityEvent ColliderEnter;
    public UnityEvent ColliderExit;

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
        // Other colliders entering the trigger are ignored; only the player changes inRange or
        // fires the event.
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = true;
            ColliderEnter.Invoke();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            inRange = false;
            ColliderExit.Invoke();
        }
    }
}
