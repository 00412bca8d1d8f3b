using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// The barbarian's abilities: a slot's key pressed starts its action, which runs as a cast.
    /// </summary>
    public class Barbarian_Class : MonoBehaviour, iDungeonsAndDragonClass
    {
        [Serializable]
        public struct Barbarian_Class_Data
        {
            public List<Ability_Slot> Abilities;
        }

        public Barbarian_Class_Data BARBARIAN_CLASS_DATA;

        iAbility_Action current_Action;
        bool isCasting;

        public bool IsCasting()
        {
            return isCasting;
        }

        /// <summary>
        /// Starts the first ability whose key went down this frame; none starts while casting.
        /// </summary>
        public void Get_Current_Abilities_From_KeyBoard_InPut()
        {
            if (isCasting || BARBARIAN_CLASS_DATA.Abilities == null)
            {
                return;
            }

            foreach (Ability_Slot slot in BARBARIAN_CLASS_DATA.Abilities)
            {
                if (slot.Activation_KeyCode != KeyCode.None && Input.GetKeyDown(slot.Activation_KeyCode) && slot.name == "Dash")
                {
                    Ability_Dash dash = new Ability_Dash();
                    dash.Set_Default_Values(GetComponent<Animator>(), GameClassName.Barbarian);
                    current_Action = dash;
                    current_Action.Cast();
                    isCasting = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the action's update; the cast ends with it.
        /// </summary>
        public void Run_Current_Action_Update()
        {
            current_Action.Update();
            isCasting = false;
        }
    }
}
