/*
 * Hides and locks the cursor, then quits the application once Escape has been held for more than
 * two seconds. While the key is held it sets the Animator's Quitting flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEvents : MonoBehaviour
{
    public Texture2D cursorTexture;
    public Vector2 hotSpot = Vector2.zero;
    public float min = -1f;
    public float max = 2f;
    private static float time;
    public Animator animatorVar;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Mathf.Lerp(min, max, time);
            // Counts held time in seconds. Releasing Escape resets it to 0, so the hold must be
            // unbroken. Because the field is static, every instance shares it.
            time = time + 1f * Time.deltaTime;
            animatorVar.SetBool("Quitting", true);
        }
        else
        {
            animatorVar.SetBool("Quitting", false); time = 0;
        }

        if (time > 2)
        {
            Debug.Log("Exit Successfull");
            Application.Quit();
        }
    }
}
