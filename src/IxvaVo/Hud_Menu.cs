/*
 * Serializable HUD struct holding the character status section and one drag handler per HUD
 * element, such as the rage, stealth and oxygen meters, all with empty bodies.
 */
using UnityEngine;

namespace IxvaVo
{
    [System.Serializable]
    public struct Hud_Menu
    {

        /// <summary>
        /// The character status section; no method in this struct uses it.
        /// </summary>
        public Hud_Section_A_Character_Status_Hud Character_Status_Hud;

        public void onMouseDrag_Power_Stack_Indicator()
        {

        }

        public void onMouseDrag_Rage_Meter()
        {

        }

        public void onMouseDrag_PassiveBuff_Indicator()
        {

        }
        public void onMouseDrag_Artifact_Slot()
        {

        }

        public void onMouseDrag_Steakth_Meter()
        {

        }

        public void onMouseDrag_Oxygen_Meter()
        {

        }
        public void onMouseDrag_Tabtarget_Player_Damage_Metigation_Button_And_Bar()
        {

        }

        public void onMouseDrag_Potion_Mount_Status_Bars()
        {

        }

        public void onMouseDrag_Mount_Power_Action_Button()
        {

        }

        public void onMouseDrag_Action_Table()
        {

        }

        public void onMouseDrag_Action_Builder_Timeline()
        {

        }


    }
}
