/*
 * Holds a book's chapters and, once a chapter ID is looked up, the quest giver's ID. Update logs
 * readiness only after that lookup and once the game world and its spawn manager exist. The zone
 * check logs whether a distance falls inside one band.
 */
using IxvaVo.GameContent;
using System.Collections.Generic;
using UnityEngine;

namespace IxvaVo.GameContent
{
    /// <summary>
    /// DATA Structure
    /// </summary>
    [System.Serializable]
    public struct GameBook
    {
        [Tooltip("Just Dev Note")]
        //there are chapters ex(1.1,1.2,1.3)
        public List<Chapter> Chapters;

        /// <summary>
        /// Private and set only by Get_Chapter_NPC_Name_ID. Since GameBook is a struct, calling
        /// that on a copy leaves this instance unchanged.
        /// </summary>
        string QuestGiverNPCID;
        /// <summary>
        /// Gets The NPC ID From Chapter ID
        /// </summary>
        /// <param name="ID"></param>
        public void Get_Chapter_NPC_Name_ID(string ID)
        {
            // Any other ID keeps the previous value; "1.2" after "1.1" still leaves the first NPC.
            if (ID == "1.1")
            {
                QuestGiverNPCID = "Deva";
                return;
            }
        }

        public void Update()
        {
            if(!string.IsNullOrEmpty(QuestGiverNPCID) && GameWorld._Script != null && GameWorld._Script.spawnManager != null)
            {                 
                Debug.Log(QuestGiverNPCID + "Ready to give quest");
            }
        }

        public void Get_Entity_Zone_And_Section_Number(float entityMag)
        {

            // Both bounds are exclusive: 150 logs the zone, while 100 and 200 log far.
            if (entityMag > 100 && entityMag < 200)
            {
                Debug.Log("ZoneOne_SectionOne" + entityMag);
                return;
            }
            else
            {
                Debug.Log("far" + entityMag);
                return;
            }
        }

    }
}
