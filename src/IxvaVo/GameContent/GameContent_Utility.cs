/*
 * Defines the serializable data a quest is built from. A Quest carries its story text, a
 * QuestTypeEnum and a list of Task entries. Each Task records completion and selection flags, a
 * TaskTypeEnum and payloads for a dialogue exchange and a key listener. QuestUi holds the Text and
 * InputField references that show a quest's story, summary and lore sections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo.GameContent{
    public enum QuestTypeEnum{
        delivery,
        escort,
        puzzle,
        tutorial,
        exploration
    }

    public enum TaskTypeEnum{
        select_dialogue_response,
        key_press,
        defeat_creatures,
        gather_items,
        solve_puzzle_with_inputs,
        locate_position_node
    }

    [System.Serializable]
    public struct Quest{
        public string Title;
        public string Chapter;
        public string Page;
        public QuestTypeEnum Type;
        public string Lore;
        public string Story;
        public string Summary;
        public List<Task> task;
        public bool isComplete;
    }

    [System.Serializable]
    public struct QuestUi{
        public Text Quest_Story_Content_Section_Title_Text;
        public InputField[] Quest_Story_Sentences_InputField;
        public Text Quest_Summary_Content_Section_Title_Text;
        public InputField[] Quest_Summary_Sentences_InputField;
        public Text Quest_Lore_Content_Section_Title_Text;
    }

    /// <summary>
    /// The type field says which kind of task this is, but every Task carries both payload fields
    /// whatever its type.
    /// </summary>
    [System.Serializable]
    public struct Task{
        public bool isComplete;
        public bool isSelected;
        public TaskTypeEnum type;
        public Task_Dailogue_Interaction task_Dailogue_Interaction;
        public Task_KeyCode_Listener_Type_Action keyCode_listener;
    }

    [System.Serializable]
    public struct TaskActionKey{
        public int isDone;
        public string keyToBePressed;
        public Vector3 location;
        /// <summary>
        /// Unity's Inspector draws this as a slider clamped to 1 through 2, and the attribute does
        /// not limit values set from code.
        /// </summary>
        [Range(1f, 2f)]
        public float acceptableTriggerRangeFromLocation;
    }
}
