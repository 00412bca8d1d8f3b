using System;

namespace IxvaVo
{
    /// <summary>
    /// Lost & Void
    /// </summary>
    public struct Astral_Plane
    {
        // Lower Astreal Plane Has Almost No Color

        // In Upper Astreal Plane You hav Some Colors (Of The Target Player Ability)

        // Void Plane Has All Possible Colors (When use an ability this is the spot your mapped to execute you first taget during the color transition)
        /// <summary>
        /// becareful y you enter here your blinded by all the colors
        /// </summary>
        public Upper_Planes upper_Planes;

        /// <summary>
        /// black wehre you can hide to cast your abilit
        /// </summary>
        public Lower_Planes lower_Planes;
    }
}
