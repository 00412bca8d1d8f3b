/*
 * Lets the mouse drag this object in a plane at its current depth from Camera.main, keeping the
 * grabbed point under the cursor, and turns it around its own up axis by the scroll wheel each
 * frame.
 */
using UnityEngine;

public class Drag_Object_With_Mouse : MonoBehaviour
{
    private Vector3 mouseOffset;
    private float mouseCoordinate;

    private void OnMouseDown()
    {
        // Screen-space depth of the object at the click, reused by every drag step so the object
        // keeps that depth.
        mouseCoordinate = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
        mouseOffset = gameObject.transform.position - Get_Mouse_World_Position();
    }

    private Vector3 Get_Mouse_World_Position()
    {
        Vector3 mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, mouseCoordinate);
       
        return Camera.main.ScreenToWorldPoint(mousePoint);
    }

    void Update()
    {
        transform.Rotate(Vector3.up, Input.mouseScrollDelta.y);
    }

    public void OnMouseDrag()
    {
        
        transform.position = Get_Mouse_World_Position() + mouseOffset;
    }

   
}
