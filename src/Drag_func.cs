using UnityEngine;

/// <summary>
/// Attached to every code block, lets the player drag it with the mouse and drops it into the
/// slot that grid_func highlights.
/// </summary>
public class Drag_func : MonoBehaviour
{
    //The code block being dragged, read by grid_func to find the closest slot
    public static GameObject dragObject;

    void OnMouseDown()
    {
        dragObject = gameObject;
    }

    //Follow the mouse, keeping the block's own z
    void OnMouseDrag()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(mousePos.x, mousePos.y, transform.position.z);
    }

    //Snap into the highlighted slot if there is one
    void OnMouseUp()
    {
        if(grid_func.closeSnap != null)
        {
            Vector3 snapPos = grid_func.closeSnap.transform.position;
            transform.position = new Vector3(snapPos.x, snapPos.y, transform.position.z);
        }
        dragObject = null;
    }
}
