/*
 * Holds the serializable pieces of quest dialogue and objectives. A Quest_Task_Action nests three
 * Quest_Task_Actions_Text_Prompt_Alignment values, which gives a three-by-three alignment grid of
 * string arrays. Task_Dailogue_Interaction uses one grid for the avatar's line and another for the
 * user's reply.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IxvaVo.GameContent;
using JetBrains.Annotations;

namespace IxvaVo.GameContent
{
    #region  struct
    [System.Serializable]
    public struct Quest_Task_Action
    {
        public Quest_Task_Actions_Text_Prompt_Alignment Good;
        public Quest_Task_Actions_Text_Prompt_Alignment Neutral;
        public Quest_Task_Actions_Text_Prompt_Alignment Evil;
    }
    [System.Serializable]
    public struct Quest_Task_Channel_Button
    {
        public string channel;
        /// <summary>
        /// Only channel is public, so Unity's serializer stores and shows just that field;
        /// waitTime, isDone and location are private and lack SerializeField.
        /// </summary>
        int waitTime;
        bool isDone;
        Vector3Template location;
    }
    [System.Serializable]
    public struct Quest_Task_Actions_Text_Prompt_Alignment
    {
        /// <summary>
        /// For example, Good.Chaotic holds the lines for the good-chaotic cell of the grid.
        /// </summary>
        public string[] Lawful;
        public string[] Neutral;
        public string[] Chaotic;
    }
    #endregion

    #region  Class
    [System.Serializable]
    public struct Chapter
        {
            public string name;
            public int number;
            public string QuestGiver_GameWorld_Reference_Name;
        } 

    [System.Serializable]
    public struct Task_Dailogue_Interaction
    {
        public Quest_Task_Action Avatar_Text_Line;
        public Quest_Task_Action User_Response;
    }


    [System.Serializable]
    public struct Quest_Task_Action_Kill_Collect
    {
        public string target_name;
        public int amount_required;
        public int amount_done;
        public Vector3Template location;
        public float acceptable_Execution_Radius_From_Location;
    }
    #endregion


    }
