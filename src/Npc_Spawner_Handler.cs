/*
 * Holds a reference to the spawn manager's objects database, fetched from GameWorld when _Start is
 * called.
 */
using UnityEngine;

using IxvaVo;

public class Npc_Spawner_Handler : MonoBehaviour
{
    public void _Start()
    {
        gameWorldObjectsDataBase = GameWorld._Script.spawnManager.GameObjectsDataBaseTemplate;
    }

    private void Spawn(string event_name)
    {
        if (event_name == "spawnAi")
        {
            
        }
    }

    private GameWorldObjectsDataBase gameWorldObjectsDataBase;

}
