/*
 * When the left mouse button goes down and blockObject is set, casts a ray from shootingPoint
 * along its forward axis and places a copy of blockObject where it hits, snapped to whole units; a
 * miss places nothing.
 */
using MelvoLor.Utility;
using IxvaVo;
using UnityEngine;

public class BuildSystem : MonoBehaviour
{
    public Transform shootingPoint;
    public GameObject blockObject;

    void Update()
    {
        if (blockObject != null && Input.GetMouseButtonDown(0))
        {
            BuildBlock(blockObject);
        }
    }

    void BuildBlock(GameObject block)
    {
        RaycastHit hit;

        if (Physics.Raycast(shootingPoint.position, shootingPoint.forward, out hit))
        {
            Vector3 pos = new Vector3(Mathf.RoundToInt(hit.point.x), Mathf.Round(hit.point.y), Mathf.RoundToInt(hit.point.z));
            Instantiate(block, pos, Quaternion.identity);
        }
    }
}
