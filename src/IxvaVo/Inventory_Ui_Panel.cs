/*
 * Serializable struct for the inventory window. Slot GameObjects are paired by index with
 * containItem flags, and adding an item fills the first empty slot with the database's ember
 * sprite. Escape toggles the panel, back only closes it, and dragging moves it to the pointer
 * through the shared UiManager canvas. Set_Default_Values must run before items are added, since
 * it sizes containItem to the slot count.
 */
using IxvaVo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaVo
{
    /// <summary>
    /// Allow user to view what items this character has aquired
    /// </summary>
    [System.Serializable]
    public struct Inventory_Ui_Panel : iMenu_Ui_Panel
    {
        public GameObject InventoryPanel;

        [SerializeField]
        public bool[] containItem;
        public GameObject[] inventorySlot;
        int TotalSlot;
        public SpellDataBase_Template DataBaseInstance;
        public LootChestAnimationTrigger loot;
        private UiManager _UiManager;
        public void Set_Default_Values() {
            TotalSlot = inventorySlot.Length;
            // A new array starts all false, so after a reset every slot counts as empty, whatever
            // the inspector held.
            containItem = new bool[TotalSlot];
        }
        void _AddItem()
        {

            // Stops at the first free slot, and nothing changes when every slot is full. Example:
            // flags [true, false, false] give slot 1 the sprite and set its flag.
            for (int i = 0; i < inventorySlot.Length; i++)
            {
                if (containItem[i] == false)
                {
                    inventorySlot[i].GetComponent<Image>().sprite = DataBaseInstance.EmberSprite;
                   
                    containItem[i] = true;
                    break;
                }
            }


        }

        /// <summary>
        /// Stores the given manager; the other methods here use the static UiManager._Script
        /// instead.
        /// </summary>
        public void onUiManagerStart(UiManager uiManager)
        {
            _UiManager = uiManager;
        }

        public void onClick_OpenTab()
        {

        }

        public void onClick_Escape_Button()
        {
            if (!InventoryPanel.activeInHierarchy)
            {
                InventoryPanel.SetActive(true);
            }
            else
            {
                InventoryPanel.SetActive(false);
            }
        }

        public void onClick_Back_Button()
        {
            if (InventoryPanel.activeInHierarchy)
            {
                InventoryPanel.SetActive(false);
            }
        }

        public void onClick_Next_Button()
        {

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

            InventoryPanel.transform.position = UiManager._Script.canvas.transform.TransformPoint(localPointerPosition);

        }

    }
}
