/*
 * Elysium holds one zone section: a name, a description and a string-keyed entity dictionary that
 * copies of the struct share.
 */
using System.Collections.Generic;

namespace IxvaVo
{
    public struct Elysium
    {
        public Elysium_Zone1_TheBeginnersBridge ZoneOne_SectionOne;
    }

    public struct Elysium_Zone1_TheBeginnersBridge
    {
        public string _name;
        public string _description;

        public Dictionary<string, Entity> GameWorld_UsersEntities_Dictionary;
    }
}
