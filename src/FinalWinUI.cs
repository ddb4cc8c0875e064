using UnityEngine;
using UnityEngine.SceneManagement;

/*Attached to the final win barrel, when the player collides with the barrel,
  play the final win scene.
*/
public class FinalWinUI : MonoBehaviour
{
    /// <summary>
    /// Only an object tagged "Player" ends the game; anything else hitting the barrel is ignored.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            SceneManager.LoadScene("FinalWinScene");
        }
    }
}
