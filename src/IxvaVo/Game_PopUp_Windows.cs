/*
 * Serializable struct for the shared pop-up window. objective records why it was opened, and
 * Menu_Ui_Button's accept handler reads it to choose between simply closing and rebinding a key
 * first. OpenTab shows the panel and Next hides it. Back and escape do nothing, so those inputs
 * never dismiss it.
 */
using IxvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo
{
    [System.Serializable]
    public struct Game_PopUp_Windows : iMenu_Ui_Panel {

        public Game_Pop_Window_Objective objective;
        public GameObject PopUp_Windows_Panel;
        public GameObject ReadMe_Prompt_Panel;
        /// <summary>
        /// Menu_Ui_Button writes entries 1 to 4, so this array needs at least five elements.
        /// </summary>
        public TMP_Text[] ReadMe_Prompt_Panel_TextLines;
        public RectTransform rectTransform;

        public void Set_Default_Values()
        {
           
            // Resetting to show_tip stops an earlier key-binding purpose from carrying over to the
            // next accept.
            objective = Game_Pop_Window_Objective.show_tip;
            if (PopUp_Windows_Panel.activeInHierarchy)
            {
                PopUp_Windows_Panel.SetActive(false);
            }
        }

        public void onClick_Back_Button()
        {
            return;
        }

        public void onClick_Escape_Button()
        {
            return;
        }

        public void onClick_Next_Button()
        {

            if (PopUp_Windows_Panel.activeInHierarchy)
            {
                PopUp_Windows_Panel.SetActive(false);
            }
        }

        public void onClick_OpenTab()
        {
            if (!PopUp_Windows_Panel.activeInHierarchy)
            {
                PopUp_Windows_Panel.SetActive(true);
            }
        }

        public void onMouseDrag(UnityEngine.EventSystems.BaseEventData data)
        {

        }
        public void Position_View_Window_Near_Mouse() {
            
        }

    }
}
