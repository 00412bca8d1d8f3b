/*
 * Serializable record of an ability's cooldown, rank points and description text.
 */
using System;

namespace IxvaVo
{
    [Serializable]
    public struct Ability_Description
    {
        public float coolDownTime;
        public int rankPoints;
        public string descriptionText;
    }
}
