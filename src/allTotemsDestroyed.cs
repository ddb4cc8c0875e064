using UnityEngine;

/*Level 3, once every totem has been destroyed
  the final win barrel shows
*/
public class allTotemsDestroyed : MonoBehaviour
{
    public GameObject[] totems;
    //The final win barrel, hidden until the totems are gone
    public GameObject finalWin;

    void Update()
    {
        bool allDestroyed = true;
        for(int i = 0; i < totems.Length; i++)
        {
            if(totems[i].activeSelf)
            {
                allDestroyed = false;
            }
        }

        if(allDestroyed)
        {
            finalWin.SetActive(true);
        }
    }

    //Bring back the totems and hide the barrel when the reset button is clicked
    public void Reset()
    {
        for(int i = 0; i < totems.Length; i++)
        {
            totems[i].SetActive(true);
        }
        finalWin.SetActive(false);
    }
}
