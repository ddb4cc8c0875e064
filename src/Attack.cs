using System.Collections;
using UnityEngine;

/*Attached to the player, shows the attack sprite of a direction
  and destroys a guard or totem on the next cell that way
*/
public class Attack : MonoBehaviour
{
    //Attack sprites, 0 up, 1 down, 2 left, 3 right
    public Sprite[] atkSprites = new Sprite[4];
    //How long the attack sprite shows
    public float atkTime = 0.3f;

    private Vector3[] directions = { new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(-1, 0, 0), new Vector3(1, 0, 0) };
    private string[] targets = { "Guard", "Totem" };

    public IEnumerator SpriteModify(int direction)
    {
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        Sprite before = rend.sprite;
        rend.sprite = atkSprites[direction];

        //Destroyed targets are only set inactive, so that reset can bring them back
        Vector3 cell = transform.position + directions[direction];
        for(int i = 0; i < targets.Length; i++)
        {
            foreach(GameObject target in GameObject.FindGameObjectsWithTag(targets[i]))
            {
                if(Vector3.Distance(target.transform.position, cell) < 0.5f)
                {
                    target.SetActive(false);
                }
            }
        }

        yield return new WaitForSeconds(atkTime);
        rend.sprite = before;
    }
}
