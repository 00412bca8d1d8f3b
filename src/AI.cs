 
 
/// <summary>
///(Prototype) ai is compiled based on a spawnedEntitiy array that contains prespawned ai`s
/// his status based on spawnmanager & aidatasheet 
/// </summary>
public struct Ai_DataBase
{ 
    /// <summary>
    /// Patrol, Attack and Die are independent flags, so nothing in this struct stops more than one
    /// being set at once.
    /// </summary>
    public bool Patrol;
    public bool Attack;
    public bool Die;
    public string TargetID;

    public string name;
    public string id;
    public string type;
    public string category; 
    public string alignment;
    public string hitpointsattribute;
    public float tier;
    public float HitPoints;
    public float maximumhitpoint;
    public float armorClass;
    /// <summary>
    /// Each ability score is kept twice, as an int and as a matching string field, and nothing here
    /// keeps the two in step.
    /// </summary>
    public int strength;
    public string strengthString;
    public int dexterity;
    public string dexterityString;
    public int constitution;
    public string constitutionString;
    public int wisdom;
    public string wisdomString;
    public int charisma;
    public string charismaString;
    public int perception;
    public string perceptionString;
    public int stealth;
    public string stealthString;
    public int darkvision;
    public string darkvisionString;
    public int passiveperception;
    public string passiveperceptionString;
    public string language;
    public int challengexp;
    public string challengexpString;

    public bool Ai_Enter_PlayerView;
}
/// <summary>
/// The alignment field above is a string, not this enum.
/// </summary>
public enum Alignments
{
    /// <summary>
    /// Values follow declaration order: evil 0, good 1, neutral 2.
    /// </summary>
    evil, good, neutral
}
