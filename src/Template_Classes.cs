using System;

/// <summary>
/// A position or rotation as three plain floats, for data sent to and from the server.
/// </summary>
[Serializable]
public struct Vector3Template
{
    public float x;
    public float y;
    public float z;
}

/// <summary>
/// Where an entity is: its zone and the section within that zone.
/// </summary>
[Serializable]
public struct ENTITY_LOCATION
{
    public float Zone_Number;
    public float Zone_Section_Number;
}

/// <summary>
/// Field types of the character data that hold no values yet.
/// </summary>
[Serializable]
public struct Armor_Equipment_Template_Class
{
}

[Serializable]
public struct Damage_Type_Stats_Template_Class
{
}

[Serializable]
public struct Noses_Body_Part_Template_Class
{
}

[Serializable]
public struct Mouth_Body_Part_Template_Class
{
}

[Serializable]
public struct Neck_Body_Part_Template_Class
{
}

[Serializable]
public struct Shoulders_Body_Part_Template_Class
{
}

[Serializable]
public struct Hands_Body_Part_Template_Class
{
}

[Serializable]
public struct User_Preference_Data_Utility
{
}
