using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds an Animator reference only.
/// </summary>
public class Fader : MonoBehaviour
{
    public Animator animatorVar;

    // Start is called before the first frame update
    void Start()
    {
    }
}
