using System;
using UnityEngine;

/// <summary>
/// -- Cosmetic -- Neck (Ornaments)
/// Reference Pool For World_Body_Master_Objects
/// Local Character Head_Construct Data Class
/// </summary>
[Serializable]
public struct Head_Body_Part_Template_Class
{
    /// <summary>
    /// Scene transform together with text identity and recovery, hair and equipment data.
    /// </summary>
    public Transform transform;

    public string NAME;   //NAME
    public string ID;    //ID
    public string SIZE;    //SIZE
    public string COLOR; //COLOR

    /// <summary>
    /// 30->90s | _cd
    /// </summary>
    public HEAD_RECOVERY_STATS Recovery;
    /// <summary>
    /// Hair keeps its own identity and acquisition time, separate from cosmetic equipment.
    /// </summary>
    public Head_Hair_Body_Part_Template_Class Head_Hair;
    public Cosmetic_Equipment_Constructor_Class Cosmetic_Equipment;
    public Armor_Equipment_Template_Class Armor_Equipment;
}
