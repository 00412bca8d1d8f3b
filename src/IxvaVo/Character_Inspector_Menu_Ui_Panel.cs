using UnityEngine;
using UnityEngine.EventSystems;

namespace IxvaVo
{
    /// <summary>
    /// Shows the device user's character; opened and closed like the other menus.
    /// </summary>
    [System.Serializable]
    public struct Character_Inspector_Menu_Ui_Panel : iMenu_Ui_Panel
    {
        public GameObject CharacterInspectorPanel;

        public void onClick_Back_Button()
        {
            if (CharacterInspectorPanel.activeInHierarchy)
            {
                CharacterInspectorPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles the panel open or closed.
        /// </summary>
        public void onClick_Escape_Button()
        {
            CharacterInspectorPanel.SetActive(!CharacterInspectorPanel.activeInHierarchy);
        }

        public void onClick_Next_Button()
        {

        }

        public void onClick_OpenTab()
        {

        }

        /// <summary>
        /// Moves the panel to follow the pointer in canvas space.
        /// </summary>
        public void onMouseDrag(BaseEventData data)
        {
            var pointerEventData = (PointerEventData)data;

            Vector2 localPointerPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform)UiManager._Script.canvas.transform,
                pointerEventData.position,
                UiManager._Script.canvas.worldCamera,
                out localPointerPosition
            );

            CharacterInspectorPanel.transform.position = UiManager._Script.canvas.transform.TransformPoint(localPointerPosition);
        }
    }
}
