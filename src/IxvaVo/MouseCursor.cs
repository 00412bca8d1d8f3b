using UnityEngine;
using UnityEngine.EventSystems;

namespace IxvaVo
{
    /// <summary>
    /// Mouse visibility and appearance 
    /// </summary>
    [System.Serializable]
    public struct MouseCursor
    {

        /// <summary>
        /// lockMouseCursor tracks whether this struct last hid the cursor.
        /// </summary>
        private bool lockMouseCursor;
        private bool isInBuildMode;

        /// <summary>
        /// Locking the cursor is allowed only when a LoginClient instance exists; otherwise the
        /// cursor is hidden but left free.
        /// </summary>
        public void Set_Default_Values()
        {

            if (LoginClient._Script != null)
            {
                isInBuildMode = true;
            }

        }

        /// <summary>
        /// Only acts when the cursor was hidden by Hide_Mouse_Curser; otherwise the call does
        /// nothing.
        /// </summary>
        public void ShowMouseCursor()
        {
            if (lockMouseCursor)
            {
                lockMouseCursor = false; //if u called this method !its clear that u want to show the mouse cursor
                if (isInBuildMode)
                {
                    Cursor.lockState = CursorLockMode.None;
                }
                Cursor.visible = true;
            }



        }

        public void Hide_Mouse_Curser()
        {
            lockMouseCursor = true;
            if (isInBuildMode)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                Cursor.lockState = CursorLockMode.None;
            }


            Cursor.visible = false;


        }

        /// <summary>
        /// Ignored while the pointer is over UI, so clicks on menus do not toggle the cursor.
        /// </summary>
        public void Show_or_Hide_Cursor()
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                // Shows the cursor when it was hidden here and is still invisible, locked or not
                // (it is locked only in build mode); otherwise hides it.
                if (lockMouseCursor && Cursor.visible == false)
                {

                    ShowMouseCursor();
                }

                else
                {
                    Hide_Mouse_Curser();
                }
            }

        }

    }
}
