/*
 * Rounds a device user's position and rotation to three decimals and writes them into that user's
 * input cache. Set_Default_Values must run first: it stores the GlobalUser that both Add methods
 * write through and hands this emitter to that user. The Add methods only fill indices 0 to 2 of
 * the cache's pos and rot arrays.
 */
using MelvoLor;
using System;
using UnityEngine;
using Utility = MelvoLor.Utility;

namespace IxvaVo {
    [Serializable]
    public struct DeviceUser_Network_Packets_Emitter
    {

        private GlobalUser thisGlobalUser;

        [Space(10)]
        [Header("Position Data")]
        [Utility.ReadOnly_Utility] public Vector3 _RoundedPosition;
        [Utility.ReadOnly_Utility] public Vector3 _RoundedRotation;
        [Utility.ReadOnly_Utility] public Vector3 cachePosition;

        [Utility.ReadOnly_Utility] public bool isIdling;
        [Utility.ReadOnly_Utility] public float idleTimer;

        [Utility.ReadOnly_Utility] public bool is_Device_User_Postion_Correction_Required;

        #region Creation and Set Default Method
        public void Set_Default_Values(GlobalUser globalUser)
        {

            // Stored before the emitter is handed over, so the value the user receives already
            // holds this reference.
            thisGlobalUser = globalUser;

            thisGlobalUser.deviceUser_Network_Packets_Emitter = this; 

        }
        #endregion
        public void Add_Current_Emittable_Transform_Position_Packet(Vector3 transformPositionVector)
        {
            // Scaling by 1000, rounding and dividing keeps three decimals: 1.23456 becomes
            // 1234.56, then 1235, then 1.235.
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache.pos[0] = Mathf.Round(transformPositionVector.x * 1000.0f) / 1000.0f;
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache.pos[1] = Mathf.Round(transformPositionVector.y * 1000.0f) / 1000.0f;
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache.pos[2] = Mathf.Round(transformPositionVector.z * 1000.0f) / 1000.0f;
        }

        public void Add_Current_Emittable_Transform_Rotation_Packet(Vector3 transformRotationVector)
        {
            // Same three-decimal rounding as the position, applied to each rotation component.
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache.rot[0] = Mathf.Round(transformRotationVector.x * 1000.0f) / 1000.0f;
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache.rot[1] = Mathf.Round(transformRotationVector.y * 1000.0f) / 1000.0f;
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache.rot[2] = Mathf.Round(transformRotationVector.z * 1000.0f) / 1000.0f;
        }
    }
}
