using UnityEngine;

namespace IxvaVo.GameContent
{
    /// <summary>
    /// Passcode where user is certian to hit keys in a certain order
    /// </summary>
    [System.Serializable]
    public struct Task_KeyCode_Listener_Type_Action
    {
        /// <summary>
        /// keys have to be in a specific order
        /// </summary>
        public TaskActionKey[] taskActionKeys;

        //0 ==> true 1==> not  //converted to int for ondemand editor access
        public int isPasscodeArray;

        /// <summary>
        /// keys have to be in a specific order
        /// </summary>
        public string KeyCheck(string key)
        {
            // Only the first unfinished key can be marked done, so the keys are taken in the
            // array's order, one a press.
            for (int i = 0; i < taskActionKeys.Length; i++)
            {
                if (taskActionKeys[i].isDone == 1)
                    continue;
                //is typed key equivalent to the keyToBePressed() string value
                if (key == taskActionKeys[i].keyToBePressed && isPasscodeArray != 1 && taskActionKeys[i].isDone == 0)
                {
                    //if this current iteration of the following keys for taskaction is true
                    taskActionKeys[i].isDone = 1;
                    int amountOfTaskKeys = 0;

                    foreach (TaskActionKey taskActionKey in taskActionKeys)
                    {
                        if (taskActionKey.isDone == 1)
                            amountOfTaskKeys++;
                    }
                    /// <summary>
                    /// if all keys are pressed then proceed to the especifed task object
                    /// </summary>
                    if (amountOfTaskKeys == taskActionKeys.Length)
                        return "task_completed";
                }
                break;
            }
            return "task_incomplete";
        }

        /// <summary>
        /// Resets Current Index For In Built Progress bar of active key code task (Temporary)
        /// </summary>
        public void Reset_Keys_Completion_Status_InArray()
        {
            // Must be called before the sequence can be completed again, since done keys are never
            // cleared otherwise.
            for (int i = 0; i < taskActionKeys.Length; i++)
            {
                taskActionKeys[i].isDone = 0;
            }
        }
    }
}
