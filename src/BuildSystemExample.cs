/*
 * Each frame, after every Update has run, moves pendingObject to the point under the mouse where a
 * ray from cam hits a collider on layerMask within 10 units. With the grid enabled each axis is
 * snapped to a multiple of gridSize, otherwise the hit point is used as is; with no hit or a null
 * reference the object stays where it was.
 */
using UnityEngine;

public class BuildSystemExample : MonoBehaviour
{
    public GameObject pendingObject;
    [SerializeField]
    private LayerMask layerMask;
    public Camera cam;

    [SerializeField]
    private bool isGridEnabled;
    private float gridSize = 0.5f;
    private RaycastHit hit;

    void Update()
    {

    }

    private void LateUpdate()
    {
        if (pendingObject != null && cam != null)
        {
            Ray screenRay = cam.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(screenRay, out hit, 10, layerMask))
            {
                if (isGridEnabled)
                {

                    // With gridSize 0.5, a hit at y 1.3 snaps to 1.5 and the object is placed at
                    // 2.0, half a unit above the snapped point.
                    pendingObject.transform.position = new Vector3(RoundToNearestGrid(hit.point.x), RoundToNearestGrid(hit.point.y) + 0.5f, RoundToNearestGrid(hit.point.z));
                }

                else
                    pendingObject.transform.position = hit.point;
            }
        }
    }

    /// <summary>
    /// Snaps to the nearest multiple of gridSize: 1.3 gives remainder 0.3, which is above 0.25, so
    /// the result is 1.5. For negatives the remainder is negative, so -1.3 gives -1.5.
    /// </summary>
    float RoundToNearestGrid(float pos)
    {
        float remainder = pos % gridSize;
        pos -= remainder;

        if (remainder > (gridSize / 2))
            pos += gridSize;
        else if (remainder < -(gridSize / 2))
            pos -= gridSize;

        return pos;
    }
}
