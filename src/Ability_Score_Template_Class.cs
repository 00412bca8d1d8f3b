/// <summary>
/// Holds six ability scores as floats in one serializable value type.
/// </summary>
[System.Serializable]
public struct Ability_Score_Template_Class
{
    /// <summary>
    /// Being floats, scores can hold fractional values.
    /// </summary>
    [MelvoLor.Utility.ReadOnly_Utility] public float STRENGTH; //5 t0 25
    [MelvoLor.Utility.ReadOnly_Utility] public float DEXTERITY;
    [MelvoLor.Utility.ReadOnly_Utility] public float CONSTITUTION;
    [MelvoLor.Utility.ReadOnly_Utility] public float INTELLIGENCE;
    [MelvoLor.Utility.ReadOnly_Utility] public float WISDOM;
    [MelvoLor.Utility.ReadOnly_Utility] public float CHARISMA;
}
