using UnityEngine;

/*Attached to each guard, remembers if this guard has caught the player
  so GuardConnect can call the other guard to the player's position
*/
public class GuardUI : MonoBehaviour
{
    private bool hasCalled = false;
    private Vector3 startPos;

    void Start()
    {
        startPos = transform.position;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            hasCalled = true;
        }
    }

    public bool gethasCalled()
    {
        return hasCalled;
    }

    //Called by the other guard, go to the player's position
    public void callDeath()
    {
        transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
    }

    //Put the guard back where it started when the reset button is clicked
    public void Reset()
    {
        transform.position = startPos;
        gameObject.SetActive(true);
        hasCalled = false;
    }
}
