/*
 * Each frame, sets this object's position to the mouse's screen pixel coordinates.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{

    void Update()
    {
        transform.position = Input.mousePosition;
    }
}
