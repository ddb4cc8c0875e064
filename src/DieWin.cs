using UnityEngine;

/*Attached to the player, running into a guard kills the player,
  reaching the goal wins the level, either way the code stops running
*/
public class DieWin : MonoBehaviour
{
    //Stops every later step of the code, cleared again on reset
    public static bool stop = false;

    //Sprite shown once the player is caught
    public Sprite dead;
    public GameObject winText;
    public GameObject winButton;

    // Static, so a new level must not start stopped
    void Start()
    {
        stop = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Guard")
        {
            stop = true;
            GetComponent<SpriteRenderer>().sprite = dead;
        }
        else if(collision.gameObject.tag == "Finish")
        {
            stop = true;
            winText.SetActive(true);
            winButton.SetActive(true);
        }
    }
}
