/*
 * Serializable iMenu_Ui_Panel struct for the main menu panel. Escape toggles it, back only closes
 * it, dragging places it under the pointer, and Next and OpenTab do nothing.
 */
using IxvaVo;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxvaVo
{
    [System.Serializable]
    public struct Main_Menu_Panel : iMenu_Ui_Panel
    {
        public GameObject MainMenuPanel;
        private Vector2 position;

        public void onClick_Back_Button()
        {
            if (MainMenuPanel.activeInHierarchy)
            {
                MainMenuPanel.SetActive(false);
            }
        }
        
        public void onClick_Escape_Button()
        {
            if (MainMenuPanel.activeInHierarchy)
            {
                MainMenuPanel.SetActive(false);
            }
            else
            {
                MainMenuPanel.SetActive(true);
            }
            
        }

        public void onClick_Next_Button()
        {

        }
        public void onClick_OpenTab()
        {

        }

        public void onMouseDrag(BaseEventData data)
        {
            var pointerEventData = (PointerEventData)data;

            position = new Vector2();
            // Converts the pointer's screen point into the canvas rect's local space with the
            // canvas camera. TransformPoint below turns it back into world space so the panel's
            // pivot sits under the cursor. The result is kept in the position field.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform)UiManager._Script.canvas.transform, 
                pointerEventData.position, 
                UiManager._Script.canvas.worldCamera,
                out position 
            );
            MainMenuPanel.transform.position = UiManager._Script.canvas.transform.TransformPoint(position);
        }
    }
}
