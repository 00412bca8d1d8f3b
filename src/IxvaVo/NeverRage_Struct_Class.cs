/*
 * Declares the serializable data records for a player or other living entity. They cover raw input
 * axes, the references a character status HUD needs, progression numbers, currency counts and a
 * model's transforms. A database template ties identity, status, inventory, quests, character and
 * preferences together. None of these structs has methods, and Unity serializes their public
 * fields because each is marked Serializable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvoLor;
using MelvoLor.Utility;
using TMPro;

namespace IxvaVo
{
/*NeverRage STRUCT */

[System.Serializable]
public struct InputController{
/// <summary>
/// The movement axes are kept as separate floats, while the mouse input is kept as one Vector2.
/// </summary>
public float Vertical;
public float Horizontal;
public Vector2 MouseInput;
}


[System.Serializable]
public struct Hud_Section_A_Character_Status_Hud{
/// <summary>
/// Most HUD items come as a parent, middle and inner background image plus a text element.
/// Constitution and mana instead pair a FillArea and a Fill RectTransform with a TMP_Text label.
/// </summary>
public RectTransform Potrait_Parent_Background;
        public Image Protrait_Inner_Frame_Middle_Background;
        public Image Protrait_Inner_Frame_Inner_Background;

        public Image Character_Name_Text_Parent_Background;
        public TMP_Text Character_Name_Text;
        public Image Character_Class_Text_Parent_Background;
        public Image Character_Class_Text_Middle_Background;
        public Image Character_Class_Text_Inner_Background;
        public Text Character_Class_Text;

        public Image Character_Constitution_Text_Parent_Background;
        public RectTransform Character_Constitution_FillArea;
        public RectTransform Character_Constitution_Fill;
        public TMP_Text Character_Constitution_FillArea_Text;

        public Image Character_Mana_Text_Parent_Background;
        public RectTransform Character_Mana_FillArea;
        public RectTransform Character_Mana_Fill;
        public TMP_Text Character_Mana_FillArea_Text;

        public Image Character_Level_Text_Parent_Background;
        public Image Character_Level_Text_Middle_Background;
        public Image Character_Level_Text_Inner_Background;
        public Text Character_Level_Text;

        public Image Character_LeaderBoard_Title_Text_Parent_Background;
        public Image Character_LeaderBoard_Title_Text_Middle_Background;
        public Image Character_LeaderBoard_Title_Text_Inner_Background;
        public Text Character_LeaderBoard_Title_Text;

        public Image Character_LeaderBoard_Dungeons_and_Dragons_Rank_Title_Text_Parent_Background;
        public Image Character_LeaderBoard_Dungeons_and_Dragons_Rank_Title_Text_Middle_Background;
        public Image Character_LeaderBoard_Dungeons_and_Dragons_Rank_Title_Text_Inner_Background;
        public Text Character_LeaderBoard_Dungeons_and_Dragons_Rank_Title_Text;
        

        public Image Character_Leaderboard_PvP_Combat_Rank_Title_Text_Parent_Background;
        public Image Character_Leaderboard_PvP_Combat_Rank_Title_Text_Middle_Background;
        public Image Character_Leaderboard_PvP_Combat_Rank_Title_Text_Inner_Background;
        public Text Character_Leaderboard_PvP_Combat_Rank_Title_Text;


        public Image Character_LeaderBoard_Trade_Rank_Title_Text_Parent_Background;
        public Image Character_LeaderBoard_Trade_Rank_Title_Text_Middle_Background;
        public Image Character_LeaderBoard_Trade_Rank_Title_Inner_Parent_Background;
        public Text Character_LeaderBoard_Trade_Rank_Title_Text;
    
        public Image Minimap;
}

[System.Serializable]
public struct LIFE_PROGRESS{
    /// <summary>
    /// Three integer progress counters, all zero in a new struct.
    /// </summary>
    public int PvP_RANK;
    public int LEVEL;
    public int EXP;
}

[System.Serializable]
public struct LivingEntity_DataBaseTemplate
{
    [ReadOnly_Utility] public string TYPE;
    [ReadOnly_Utility] public string ID ;
    [ReadOnly_Utility] public string NAME;
    [ReadOnly_Utility] public string EMAIL;
    public User_Status_Constructor_Class User_Status;
    public List<string> Inventory;
    /// <summary>
    /// Reuses IxvaVo.GameContent.Quest, so each entity stores its quests together with their tasks
    /// and completion flags.
    /// </summary>
    public List<IxvaVo.GameContent.Quest> Quests;
    public CHARACTER_CONSTRUCTOR Character;
    public User_Preference_Data_Utility Preferences;
}
[System.Serializable]
public struct HumanoidModel{
    /// <summary>
    /// One array holds the mesh and rig bone transforms together.
    /// </summary>
    public Transform[] Meshes_and_RigBones;
}


[System.Serializable]
public struct WEALTH{
    /// <summary>
    /// Each currency is its own int, so each can hold at most 2,147,483,647.
    /// </summary>
    public int ruby;
    public int blood_ruby;
    public int soul;
}
}
