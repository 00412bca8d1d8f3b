using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public Transform tilePrefab;
    public float Outline_Percent = 0.1f;
    public Vector2 mapSize;

    /// <summary>
    /// Flag makes generation run once, on the first physics step, not every FixedUpdate.
    /// </summary>
    bool updating = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (updating == false)
        {
            GenerateMap();

            updating = true;
        }
    }

    public void GenerateMap()
    {
        // x runs along world X and y along world Z. The 0.5 centres each tile; mapSize 4x4 gives
        // offsets from -1.5 to 1.5.
        for (int x = 0; x < mapSize.x; x++)
        {
            for (int y = 0; y < mapSize.y; y++)
            {
                Vector3 tilePosition = new Vector3(-mapSize.x / 2 + 0.5f + x + transform.position.x, transform.position.y, -mapSize.y / 2 + 0.5f + y + transform.position.z);

                Transform newTile = Instantiate(tilePrefab, tilePosition, Quaternion.Euler(Vector3.right * 90));

                // Outline_Percent is the share of each tile left as a gap to its neighbours.
                newTile.localScale = Vector3.one * (1 - Outline_Percent);
                newTile.SetParent(transform);
            }
        }
    }
}
