using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo
{
    /// <summary>
    /// The chat box: lines queued in incomingLogs show in its text, one line each.
    /// </summary>
    public class Chat_Box_Menu_Ui_Panel : MonoBehaviour
    {
        public Queue<string> incomingLogs;
        public Text chatText;

        void Update()
        {
            while (incomingLogs != null && incomingLogs.Count > 0)
            {
                chatText.text += incomingLogs.Dequeue() + "\n";
            }
        }
    }
}
