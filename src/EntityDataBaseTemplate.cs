/*
 * Serializable data holders with public fields and no logic, so Unity can show and store them in
 * the inspector. Two classes give one float per damage type, one for resistance and one for dealt
 * damage, each with a leading bool; two wrapper classes each hold one of those sets, and a third
 * holds two healing proficiency percentages.
 */
using UnityEngine;

[System.Serializable]
public class DamageResistanceStatConstructor_Class
{
    public LIVING_ENTITY_DAMAGE_RESISTANCE_TYPES Damage_Resistance_Stats_Construct;
}

/// <summary>
/// Field order sets the inspector order, and renaming a field drops the value already saved under
/// its old name.
/// </summary>
[System.Serializable]
public class LIVING_ENTITY_DAMAGE_RESISTANCE_TYPES
{
    public bool combatAdvantage_Damage_Resistance_Amoount;

    public float acid_Damage_Resistance_Amount;
    public float bludgeoning_Resistance_Damage_Amount;
    public float cold_Damage_Resistance_Amount;
    public float fire_Damage_Resistance_Amount;
    public float force_Damage_Resistance_Amount;
    public float lightning_Damage_Resistance_Amount;
    public float necrotic_Damage_Resistance_Amount;
    public float piercing_Damage_Resistance_Amount;
    public float poison_Damage_Resistance_Amount;
    public float pyschic_Damag_Resistance_Amount;
    public float radiant_Damage_Resistance_Amount;
    public float slashing_Damage_Resistance_Amount;
    public float thunder_Damage_Resistance_Amount;
}

[System.Serializable]
public class DamageStatsConstructor_Class
{ 
    public LIVING_ENTITY_DAMAGE_TYPES Damage_Stats_Contruct;
}


[System.Serializable]
public class LIVING_ENTITY_DAMAGE_TYPES
{
    public bool combatAdvantage_Damage_Amoount;

    public float acid_Damage_Amount;
    public float bludgeoning_Damage_Amount;
    public float cold_Damage_Amount;
    public float fire_Damage_Amount;
    public float force_Damage_Amount;
    public float lightning_Damage_Amount;
    public float necrotic_Damage_Amount;
    public float piercing_Damage_Amount;
    public float poison_Damag_Amount;
    public float pyschic_Damage_Amount;
    public float radiant_Damage_Amount;
    public float slashing_Damage_Amount;
    public float thunder_Damage_Amount;
}

[System.Serializable]
public class Healing_Proficiency_StatsConstructor_Class
{
    public float cure_wounds_Proficiency_Percent;
    public float potion_of_healing_Proficiency_Percent;
}
