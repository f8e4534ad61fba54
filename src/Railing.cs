using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// Makes both railings passable while the player is in range.
/// </summary>
public class Railing : MonoBehaviour
{
    public BoxCollider2D railing1;
    public BoxCollider2D railing2;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// As triggers, the railings no longer block movement.
    /// </summary>
    public void ColliderEnter()
    {
        railing1.isTrigger = true;
        railing2.isTrigger = true;
    }

        public void ColliderExit()
    {
        railing1.isTrigger = false;
        railing2.isTrigger = false;
    }
}
