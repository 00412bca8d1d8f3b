/// <summary>
/// Timing values per ability: rest after cast and cast animation length.
/// </summary>
public struct Ability_Stats
{
    /// <summary>
    /// the cool down of the abilit after it was was cast
    /// </summary>
    [UnityEngine.Tooltip("the cool down of the abilit after it was was cast")]
    public float restTime;
    /// <summary>
    /// how long the animation takes to play, for the action to happen
    /// </summary>
    [UnityEngine.Tooltip("how long the animation takes to play, for the action to happen")]
    public float castTime;
    public Damage_Type_Stats_Template_Class damage;
    public DamageResistanceStatConstructor_Class resistance;
}
