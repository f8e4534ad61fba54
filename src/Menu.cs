using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Hides the submenus at start; both must be active for Find to locate them.
/// </summary>
public class Menu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameObject.Find("SettingsMenu").SetActive(false);
        GameObject.Find("AboutMenu").SetActive(false);
    }

    public void StartGame()
    {
        // Requires a scene named Level01 in the build settings.
        SceneManager.LoadScene("Level01");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
