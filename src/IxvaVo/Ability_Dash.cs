/*
 * Holds a dash action as a serializable struct that fits the iAbility_Action contract.
 * Set_Default_Values stamps the Dash name with the caster's animator and class, and Get_Name
 * reports that name back.
 */
using UnityEngine;

namespace IxvaVo
{
    [System.Serializable]
    public struct  Ability_Dash : iAbility_Action
    {

        public iAbility_Action_Name Name;

        public GameClassName caster_classname;
        public Animator caster_animator;

        /// <summary>
        /// Dash tuning values, set in the inspector.
        /// </summary>
        [SerializeField] float dashForce;
        [SerializeField] float dashDuration;

        Animator animator;


        /// <summary>
        /// Because this is a struct, calling it on a copy leaves the stored instance unchanged, so
        /// call it where the instance is stored.
        /// </summary>
        public void Set_Default_Values(Animator Caster_Animator,GameClassName Caster_ClassName)
        {
            Name = iAbility_Action_Name.Dash;
            this.caster_animator = Caster_Animator;
            this.caster_classname = Caster_ClassName;
        }
        public iAbility_Action_Name Get_Name() { return this.Name; }
        public void Cast()
        {


    
        }

        public void Update()
        {
            
        }

        public void Check_Action_Creator_Timeline_()
        {
        }

        public void Trigger_Ability_Action_Preview()
        {
        }

        public void Wind_Up_Ability_Action_Preview()
        {
        }

        public void Execute_Ability_Action_Preview()
        {
        }

        public void Follow_Through_Ability_Action_Execution_Preview()
        {
        }

        public void Wind_Down_Ability_Action_Execution_Preview()
        {
        }

        public void Evaluate_Ability_Action_Execution_Preview_Result()
        {
        }
    }
}
