/*
 * Names the abilities a character can use and the contract each ability implements. An ability
 * reports its name, takes a caster's Animator and class, casts and updates. It also steps through
 * preview stages from trigger, wind-up and execution to follow-through, wind-down and evaluation
 * of the result.
 */
using UnityEngine;
namespace IxvaVo
{
  public enum iAbility_Action_Name
  {
     Jump,
     Crouch,
    
     AimUp,
     AimDown,

     Grab,
     Bite,
 
     Slide,
     Dash,

     Rage,
  }
   public interface iAbility_Action 
  {
     iAbility_Action_Name Get_Name();

    void Set_Default_Values(Animator Caster_Animator, GameClassName Caster_ClassName);

    void Cast();
    void Update();
    void Check_Action_Creator_Timeline_ ();

    void Trigger_Ability_Action_Preview();
    void Wind_Up_Ability_Action_Preview();
    void Execute_Ability_Action_Preview();

    void Follow_Through_Ability_Action_Execution_Preview();
    void Wind_Down_Ability_Action_Execution_Preview();

    void Evaluate_Ability_Action_Execution_Preview_Result();
    
  }
}
