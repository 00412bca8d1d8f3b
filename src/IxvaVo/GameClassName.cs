namespace IxvaVo
{
    /// <summary>
    /// Possible Classes  to select 
    /// Game_NameSpace Current ClassLevel_Int -> 1->100
    /// Each ClassLevel Has Level 1->5(TierLevel) X Level_1->5(GrandMaster Rank)
    /// </summary>
    public enum GameClassName
    {
        /// <summary>
        /// None is the default, for a character with no class chosen.
        /// </summary>
        None,
        Barbarian,
        Bard,
        Druid,
        Cleric,
        Fighter,
        Monk,
        Paladin,
        Ranger,
        Rogue,
        Sorcerer,
        Warlock,
        Wizard
    }
}
