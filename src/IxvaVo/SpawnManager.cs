using IxvaVo;
using System.Collections.Generic;
using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// Holds the prefab database and the spawner handlers. Set_Default_Values must run before
    /// either handler is used.
    /// </summary>
    [DisallowMultipleComponent]
    public class SpawnManager : MonoBehaviour
    {
        public MelvoLor.GameClient_Data_Download_REQUEST requestTemplate;
        public GameWorldObjectsDataBase GameObjectsDataBaseTemplate;

        public User_Spawner_Handler User_Spawner;
        public Npc_Spawner_Handler Npc_Spawner;
        public enum GameWorldEntitiesType
        {
            Human_Race,

        };

        // To add a user to the spawn queue
        public Queue<string> GlobalUser_Spawn_Pool;

        //  << Calling this function may overwrite user progress if the user manager data base was previously initialized pref a new srtting is saved. >>
        public void Set_Default_Values()
        {
            // The spawn queue is created only when the handler has to be looked up. An assigned
            // handler keeps whatever queue it already holds, which may be null.
            if (User_Spawner == null)
            {
                User_Spawner = GetComponent<User_Spawner_Handler>();
                User_Spawner.SpawnQueue = new Queue<LivingEntity_DataBaseTemplate>();
            }

            if (Npc_Spawner == null)
            {
                Npc_Spawner = GetComponent<Npc_Spawner_Handler>();
            }

            // The request and the spawn pool are replaced on every call, so any queued user IDs
            // are lost.
            requestTemplate = new MelvoLor.GameClient_Data_Download_REQUEST();

            GlobalUser_Spawn_Pool = new Queue<string>();
        }
    }
}
