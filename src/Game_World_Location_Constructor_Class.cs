using System;

/// <summary>
/// Used For Server Player processing | Required For Server NBT | 
/// For use on spawn Location-Statically Mapped
/// Reference Pool Lobby
/// (A flyweight template class More Values On the Server side)
/// </summary>
[Serializable]
public struct Game_World_Location_Constructor_Class
{
    /// <summary>
    /// (Body_Spawn_Location,Body_Move_Loc) Body Is Always Assumed Player -> EnterWorldHandler("*.*") 
    /// </summary>
    public ENTITY_LOCATION BODY_LOCATION;

    /// <summary>
    /// (Soul_Spawn_Location,Soul_Move_Loc) Assume Player's WorldObject JSON Holds Player_Soul_ObjectiD
    /// ENTER_GAME_FN is send Player_BODY && Player_Soul
    /// ENTER_GAME_FN -> applys the body Passes the SoulLocation To Soul Object
    /// DEFAULT : BODY_LOCATION AND SOUL_LOCATION is ZERO
    /// </summary>
    public ENTITY_LOCATION SOUL_LOCATION;
}
