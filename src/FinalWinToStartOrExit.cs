using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Buttons on the final win screen for going back to the start or quitting.
/// </summary>
public class FinalWinToStartOrExit : MonoBehaviour
{
    //Start button to jump back to start screen
    public Button tostartButton;
    //Exit button to exit application
    public Button toexitButton;

    // Start is called before the first frame update
    void Start()
    {
        tostartButton.onClick.AddListener(gotoStart);
        toexitButton.onClick.AddListener(gotoExit);
    }

    //Go back to start screen
    void gotoStart()
    {
        SceneManager.LoadScene("StartScreen");
    }

    //Exit to the app
    void gotoExit()
    {
        // Does nothing inside the editor.
        Application.Quit();
    }
}
