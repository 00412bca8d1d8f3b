using IxvaVo.GameContent;
using System;
using MelvoLor;
using MelvoLor.Utility;

[Serializable]
public struct Arm
{
    public UnityEngine.Transform transform;
}
[Serializable]
public struct Arms_Body_Part_Template_Class
{
    /// <summary>
    /// Right Muscle Mesh
    /// </summary>
    [UnityEngine.Tooltip("Right Muscle Mesh")]
    public Arm rightArm;

    /// <summary>
    /// Left Muscle Mesh
    /// </summary>
    [UnityEngine.Tooltip("Left Muscle Mesh")]
    public Arm leftArm;
}
/// <summary>
/// NotDefined is the default value of a fresh field.
/// </summary>
public enum ButtonTypes
{
    NotDefined, Previous, Next
}

/// <summary>
/// Holds Characters Identity Data
/// </summary>
[Serializable]
public struct Character_Identity_Template_Class
{
    /// <summary>
    /// All fields except RANK and CLASS are free text, so values are not checked against a fixed
    /// set.
    /// </summary>
    public string NAME;   //Name 
    public string TITLE;   //Title 
    public float RANK;
    public IxvaVo.GameClassName CLASS;   //MajorClassName 
    public string RACE;   //BodyClass 
    public string AGE;   //Age 
    public string GENDER;   //Gender 
    public string LANGUAGE;   //Culture 
    public string ALIGNMENT;   //Alignment  
}
[Serializable]
public struct Chest_Body_Part_Template_Class
{
    public UnityEngine.Transform transform;
}

/// <summary>
/// Structure Holding all User Chat Status Related Variables
/// </summary>
[Serializable]
public struct Combat_Status_Constructor_Class
{
    public bool is_flagged_for_pvp;
    public bool is_InCombat;
    public bool is_blocking;
    public bool is_atttacking;
    public bool is_usecounter;
    public bool is_stuned;
    public bool is_dazed;
}
[Serializable]
public struct Feet_Body_Part_Template_Class
{
    public Foot Right_Foot;
    public Foot Left_Foot;
}
[Serializable]
public struct Foot
{
    public UnityEngine.Transform transform;
}
[Serializable]
public struct HEAD_RECOVERY_STATS
{
    public float CHARM_RECOVERY_SPEED;

    public float CRIPPLE_RECOVERY_SPEED;

    public float FALL_RECOVERY_SPEED;

    public float FEAR_RECOVERY_SPEED;

    public float GRAB_RECOVERY_SPEED;

    public float INTERRUPT_RECOVERY_SPEED;

    public float PATRIFY_RECOVERY_SPEED;

    public float POLYMORPH_RECOVERY_SPEED;

    public float ROOT_RECOVERY_SPEED;

    public float SILENCE_RECOVERY_SPEED;

    public float SLOW_RECOVERY_SPEED;

    public float STUN_RECORVERY_SPEED;

    public float STASIS_RECOVERY_SPEED;

    public float TAUNT_RECOVERY_SPEED;
}
[Serializable]
public struct Legs_Body_Part_Template_Class
{
    public UnityEngine.Transform transform;
}
[Serializable]
public struct Shoulder
{
    /// <summary>
    /// This field is private and has no accessor here.
    /// </summary>
    Armor_Equipment_Template_Class Armor_Equipment;
}

/// <summary>
/// Structure Holding all User Status Related Variables
/// </summary>
[Serializable]
public struct User_Status_Constructor_Class
{
    //---> HELPER VARIABLES FOR DEBUGGING
    /// <summary>
    /// (Helper) if ReadOnlyFlags that the character is in the spawing process
    /// </summary>
    [ReadOnly_Utility] public bool isSpawning;

    /// <summary>
    /// (Helper)if ReadOnlyFlags that the character is in one or more parties
    /// </summary>
    [ReadOnly_Utility] public bool is_INPARTY;

    /// <summary>
    /// (Helper) UserCharacter is Watching or Being Watched Through A party Cut Scene
    /// </summary>
    [ReadOnly_Utility] public bool is_WATCHING_CUT_SCENE;

    /// <summary>
    /// Display warning <br/>
    /// Contents:<br/>
    /// isInCombat<br/>
    /// isFlaged<br/>
    /// </summary>
    public Combat_Status_Constructor_Class Combat_Status;
}
/// <summary>
/// Named Wist, and referenced by that name in the body data.
/// </summary>
[Serializable]
public struct Wist_Body_Part_Template_Class
{
    /// <summary>
    /// this is the groin
    /// </summary>
    [UnityEngine.Tooltip("this is the groin")]
    public UnityEngine.Transform transform;
}
/// <summary>
/// Identity data for a cosmetic item, all held as text, including time and age.
/// </summary>
public struct Cosmetic_Equipment_Constructor_Class
{ 
    public string NAME;  
    public string ID;  
    public string TYPE;  
    public string COLOR;  
    public string TIME_ACQUIRED;   
    public string AGE;   
}
/// <summary>
/// Position and rotation use Vector3Template rather than the engine's vector type.
/// </summary>
public struct Durable_Item_Identity_Template_Class
{
    //-------> ObjectiD & Statistics
    public string NAME;
    public string ID;
    public string SIZE;
    public string COLOR;
    public Vector3Template position;
    public Vector3Template rotation;
}
[Serializable]
public struct EYE_BODY_PART
{
    public string NAME;
    public string ID;
    public string TYPE;
    public float AIM_ACCURACY;

}
[Serializable]
public struct Endurance_Status_Template_Class
{
    /// <summary>
    /// Automatical Update | Events From Body
    /// </summary>
    [ReadOnly_Utility] public float OXYGEN;

    //Encumbrance(BurdenRate)-- is decresed if you are carrying to much extra weight on your body-- (100% to 200%)<--
    /// <summary>
    /// Automatical Update | Events From Body 
    /// </summary>
    [ReadOnly_Utility] public float ENCUMBRANCE;
}
[Serializable]
public struct Face_Body_Part_Template_Class
{ 
    public Cosmetic_Equipment_Constructor_Class Cosmetic_Equipment; 
    public Armor_Equipment_Template_Class Equipment;
    public EYE_BODY_PART Right_Eye;
    public EYE_BODY_PART Left_Eye;
    public Noses_Body_Part_Template_Class Noses;
    public Mouth_Body_Part_Template_Class Mouth;
}
[Serializable]
public struct MOUTH
{
    public Damage_Type_Stats_Template_Class Damage_Type_Stats;
}
[Serializable]
public struct NOSE
{ 
    public Cosmetic_Equipment_Constructor_Class Cosmetic_Equipment;
}
/// <summary>
/// UI text slots for the title, chapter and page shown in the book view.
/// </summary>
[Serializable] public struct NavBar
{
    public UnityEngine.UI.Text Content_Title_Goes_Here;
    public UnityEngine.UI.Text Chapter;
    public UnityEngine.UI.Text Page;
}
