/*
 * Moves the player's Rigidbody2D from raw horizontal input, and from vertical input while on a
 * ladder. Update feeds walk and climb values to the Animator. LadderEnter and LadderExit switch
 * gravity off and on and track whether the player is climbing.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private bool onLadder;
    private bool climbing;
    private float inputHorizontal;
    private float inputVertical;
    public float runSpeed = 20f;
    public float climbSpeed = 20f;
    public Rigidbody2D rigidBody2D;
    public Animator animationVar;
    private AudioSource audiocomp;
    private State roomState;

    private enum State
    {
        bathroom, bedroom, livingroom, kitchen, garage, hallway
    }

    // Start is called before the first frame update
    void Start()
    {
        onLadder = false;
        audiocomp = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The horizontal animation value is held at zero while climbing, so the walk cycle does
        // not play on the ladder.
        if ((Input.GetKey(KeyCode.A)) | (Input.GetKey(KeyCode.D)))
        {
            if (climbing == false)
            {
                animationVar.SetFloat("HorizontalAnimator", Input.GetAxisRaw("Horizontal"));
            }
            else if (climbing == true)
            {
                animationVar.SetFloat("HorizontalAnimator", 0);
            }
        }
        else
        {
            animationVar.SetFloat("HorizontalAnimator", 0);
        }

        // climbing follows W or S only while onLadder; off the ladder it keeps the value
        // LadderExit gave it.
        if (onLadder == true)
        {
            if ((Input.GetKey(KeyCode.W)) | (Input.GetKey(KeyCode.S)))
            {
                animationVar.SetFloat("VerticalAnimator", Input.GetAxisRaw("Vertical"));
                climbing = true;
            }
            else
            {
                animationVar.SetFloat("VerticalAnimator", 0);
                climbing = false;
            }
        }
    }

    private void FixedUpdate()
    {
        inputHorizontal = Input.GetAxisRaw("Horizontal");
        // In FixedUpdate, Time.deltaTime is the fixed step, so with 0.02 s a runSpeed of 20 gives
        // 0.4 units per second. inputVertical is read only on the ladder, so this first assignment
        // uses its last value.
        rigidBody2D.velocity = new Vector2(inputHorizontal * runSpeed * Time.deltaTime, inputVertical * climbSpeed * Time.deltaTime);
        if (onLadder == true)
        {
            inputVertical = Input.GetAxisRaw("Vertical");
            rigidBody2D.velocity = new Vector2(inputHorizontal * runSpeed * Time.deltaTime, inputVertical * climbSpeed * Time.deltaTime);
        }
    }

    //Ladder
    void LadderEnter()
    {
        onLadder = true;
        // With zero gravity the body stays put on the ladder when no vertical key is held.
        rigidBody2D.gravityScale = 0;
        if ((Input.GetKey(KeyCode.W)) | (Input.GetKey(KeyCode.S)))
        {
            climbing = true;
            animationVar.SetFloat("HorizontalAnimator", 0);
        }
        else
        {
            climbing = false;
        }
    }

    void LadderExit()
    {
        climbing = false;
        onLadder = false;
        rigidBody2D.gravityScale = 1;
        // Clearing inputVertical stops FixedUpdate from carrying the last climbing speed after the
        // player leaves the ladder.
        inputVertical = 0;
        animationVar.SetFloat("VerticalAnimator", 0);
    }

    void FootStep()
    {
        audiocomp.Play();
    }

    void BathroomEnter()
    {
    }

    void BedroomEnter()
    {
    }

    void LivingRoomEnter()
    {
    }

    void KitchenEnter()
    {
    }

    void GarageEnter()
    {
    }

    void HallwayEnter()
    {
    }

    void RoomExit()
    {
    }
}
