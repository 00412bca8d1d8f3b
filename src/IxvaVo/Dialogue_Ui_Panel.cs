/*
 * Serializable iMenu_Ui_Panel struct for the dialogue window. It shows and hides the dialogue
 * panel and keeps the nested response editor hidden whenever the panel opens. It caches the Text
 * that dialogue is written into and drags the panel to the pointer. Escape toggles the panel, back
 * only closes it and OpenTab only opens it. Because this is a struct, dialogueText persists only
 * when these methods are called on the stored field, for example
 * UiManager._Script._Dialogue_Menu_Ui_Panel.
 */
using IxvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaVo
{
    [System.Serializable]
    public struct Dialogue_Ui_Panel : iMenu_Ui_Panel
    {
        public GameObject DialoguePanel;
        public GameObject User_Respone_Editor_Panel;
        public Text dialogueText;
        public TMP_Dropdown alignmentSelection;
        public TMP_Dropdown alignment_Type_Selection;
        public Button respond_Button;


       /// <summary>
       /// Hides the panel and response editor and caches the first Text found under the panel.
       /// </summary>
       public void Set_Default_Values() {

            hideUserResponse_Editor();
            DialoguePanel.SetActive(false);
            // includeInactive is true because the panel was deactivated just above. A default
            // search under an inactive parent would find no Text.
            dialogueText = DialoguePanel.GetComponentInChildren<Text>(true);
        }

        public void onClick_Back_Button()
        {
            if (DialoguePanel.activeInHierarchy)
            {
                DialoguePanel.SetActive(false);
            }
        }
        
        public void onClick_Escape_Button()
        {
            if (!DialoguePanel.activeInHierarchy)
            {
                // The editor is hidden first, so the panel always opens showing only the dialogue.
                hideUserResponse_Editor();
                DialoguePanel.SetActive(true);
            }
            else
            {
                DialoguePanel.SetActive(false);
            }

        }
        
        public void onClick_Next_Button()
        {

        }

        public void onClick_OpenTab()
        {
            if (!DialoguePanel.activeInHierarchy)
            {
                hideUserResponse_Editor();
                DialoguePanel.SetActive(true);
                // The panel is active by now, so the default search, which skips inactive
                // children, still finds a Text.
                dialogueText = DialoguePanel.GetComponentInChildren<Text>();

            }


           
        }
        public void showUserResponse_Editor() {
            // Both editor methods check the current state, so calling either one twice is
            // harmless.
            if (!User_Respone_Editor_Panel.activeInHierarchy) {
                User_Respone_Editor_Panel.SetActive(true);
            }
        }
        public void hideUserResponse_Editor() {
            if (User_Respone_Editor_Panel.activeInHierarchy) {
                User_Respone_Editor_Panel.SetActive(false);
            }
        }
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

            DialoguePanel.transform.position = UiManager._Script.canvas.transform.TransformPoint(localPointerPosition);

        }
    }
}
