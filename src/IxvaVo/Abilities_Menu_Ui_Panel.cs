/*
 * Two serializable structs for the abilities menu. The panel struct implements iMenu_Ui_Panel:
 * back only closes the panel and escape toggles it. On opening, it copies ability sprites from the
 * device user's Barbarian_Class data into the slot images. Slot i takes ability i, so the slot
 * list and the ability list are matched by position. Ability_Slot pairs an ability name with the
 * key that activates it.
 */
using IxvaVo;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaVo
{
    [System.Serializable]
    public struct Abilities_Menu_Ui_Panel : iMenu_Ui_Panel
    {
        public GameObject AbilitiesMenuPanel;
        public List<Ability_Slot> slots;

        public void onClick_Back_Button()
        {
            if (AbilitiesMenuPanel.activeInHierarchy)
            {
                AbilitiesMenuPanel.SetActive(false);
            }
        }

        public void onClick_Escape_Button()
        {
            if (!AbilitiesMenuPanel.activeInHierarchy)
            {
                AbilitiesMenuPanel.SetActive(true);

                // Without a registered device user there are no icons to fill.
                if(GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID) && GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID] != null)
                {
                    Barbarian_Class barbarian_ = GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].GetComponent<Barbarian_Class>();
                    // The copy runs only when the ability list has at least 27 entries. Below
                    // that, the panel still opens but the slot images keep whatever they held.
                    if(barbarian_.BARBARIAN_CLASS_DATA.Abilities.Count >= 27)
                    {
                        for (int i = 0; i < slots.Count; i++) {
                            // A slot without an Image, or an ability without a sprite, is skipped
                            // and that slot's image stays unchanged.
                            if(slots[i].abilityPower_imagee !=null && barbarian_.BARBARIAN_CLASS_DATA.Abilities[i].abilityPower_sprite != null)
                            {
                                slots[i].abilityPower_imagee.sprite = barbarian_.BARBARIAN_CLASS_DATA.Abilities[i].abilityPower_sprite;

                                // This write happens once for each slot that received a sprite.
                                GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].thisGlobalUser.Write("0.");

                            }

                        }

                    }

                }

            }
            else
            {
                AbilitiesMenuPanel.SetActive(false);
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

            Vector2 localPointerPosition;
            // Converts the pointer's screen position into the canvas rect's local space using the
            // canvas camera. TransformPoint then turns it back into world space, so the panel's
            // pivot follows the cursor.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform)UiManager._Script.canvas.transform,
                pointerEventData.position,
                UiManager._Script.canvas.worldCamera,
                out localPointerPosition
            );
            AbilitiesMenuPanel.transform.position = UiManager._Script.canvas.transform.TransformPoint(localPointerPosition);
        }
    }
    [System.Serializable]
    public struct Ability_Slot 
    {
       public KeyCode Activation_KeyCode;
        public string name;
        /// <summary>
        /// Only stored on the slot; nothing in this struct checks it.
        /// </summary>
        [Tooltip("level_required_to_be_Unlocked")]
        public int level;
        [Tooltip("drag an image here")]
        public Image abilityPower_imagee;
        [Tooltip("drag a sprite here")]
        public Sprite abilityPower_sprite;
        [Tooltip("abilityPower_Description")]
        public string abilityPower_Description;
        [Tooltip("abilityPower_rank_icons")]
        public List<Image> abilityPower_rank_icons;

        /// <summary>
        /// Returns this slot's key only on an exact, case-sensitive name match, and KeyCode.None
        /// otherwise. A caller can ask every slot and ignore the None results.
        /// </summary>
        public KeyCode Click(string abilityName) 
        {

            if (abilityName == name)
            {
                return Activation_KeyCode;

            }

            return KeyCode.None;
        }
    }
}
