using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the named scene when its button is pressed.
/// </summary>
public class ExitTo : MonoBehaviour
{
    //Button for the back from tutorial button
    public Button Button;
    //Scene to jump to corresponding to the button
    public string sceneName;

    // Start is called before the first frame update
    void Start()
    {
        Button.onClick.AddListener(loadScene);
    }

    void loadScene()
    {
        // sceneName has to match a scene included in the build.
        SceneManager.LoadScene(sceneName);
    }
}
