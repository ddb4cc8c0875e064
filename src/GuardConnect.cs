using UnityEngine;

/*If a certain amount of guards are active,
  if the player dies in the first phase, the guard
  will be called to the player's position, vice versa
*/
public class GuardConnect : MonoBehaviour
{
    //Guard array of the guards that should cooperate with each other
    public GameObject[] guards;
    
    void Update()
    {
        // Needs at least two entries; fewer throw every frame.
        GuardUI guard1 = guards[0].GetComponent<GuardUI>();
        GuardUI guard2 = guards[1].GetComponent<GuardUI>();


        if(guard1 != null && guard1.gethasCalled())
        {
            guard2.callDeath();
        }
        else if(guard2 != null && guard2.gethasCalled())
        {
            guard1.callDeath();
        }
    }
}
