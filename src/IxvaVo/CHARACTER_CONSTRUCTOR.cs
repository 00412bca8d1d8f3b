using MelvoLor.Utility;
using IxvaVo;
using System;

namespace IxvaVo
{
    /// <summary>
    /// Unique Game Piece
    /// </summary>
    [Serializable]
    public struct CHARACTER_CONSTRUCTOR
    {
        /// <summary>
        /// Moved Them To Class Identity.cs// 
        /// public string ID; // required in NBT
        /// public string COLOR;
        /// </summary>
        public Character_Identity_Template_Class Identity;

        //---> HELPER VARIABLES FOR DEBUGGING
        /// <summary>
        /// Moved Them To Class Identity.cs
        /// public LIFE_TIER TIER;
        /// Life_Stage_TIER TIER_PROGRESSION; 
        /// </summary>
        [ReadOnly_Utility] public LIFE_PROGRESS Life_Progress;

        /// <summary>
        /// Moved Them To Class WEALTH
        /// </summary>
        [ReadOnly_Utility] public WEALTH Wealth;

        /// <summary>
        /// Game_World_Locations
        /// </summary>
        [ReadOnly_Utility] public Game_World_Location_Constructor_Class GameWorld_Location;

        /// <summary>
        /// Physical Barr Class Parity When Each Character Is Constructed
        /// </summary>
        [ReadOnly_Utility] public Ability_Score_Template_Class AbilityScore;

        /// <summary>
        /// (Value Edited On Vault Manager) 
        /// </summary>
        [ReadOnly_Utility] public Ability_Score_Template_Class SavingThrow;

        //---> COMPONENT +SUB COMPONENT VALUE
        /// <summary>
        /// Name
        /// ID
        /// Size
        /// Color
        /// </summary>
        [ReadOnly_Utility] public BODY_CONSTRUCTOR Body;
    }
}
