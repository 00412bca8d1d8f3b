/*
 * Declares two contracts: one for a character class that reports casting, runs its current action
 * and reads keyboard abilities, and one for a menu panel's tab, navigation and drag handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace IxvaVo
{
    public interface iDungeonsAndDragonClass 
    {
        bool IsCasting();
        void Run_Current_Action_Update();
        void Get_Current_Abilities_From_KeyBoard_InPut();
    }

    public interface iMenu_Ui_Panel
    {
        void onClick_OpenTab();
        void onClick_Escape_Button();
        void onClick_Back_Button();
        
        void onClick_Next_Button();
        void onMouseDrag(BaseEventData data);
    }
}
