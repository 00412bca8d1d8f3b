using System;

namespace IxvaVo
{
    /// <summary>
    /// The device user's latest input packet, and whether input is taken and sent.
    /// </summary>
    [Serializable]
    public struct Device_User_KeyBoard_Mouse_Input
    {
        public DratelinNet_UDP_GlobalUserInput_Sequence_Packet inputCache;
        public bool can_runDratelinNetFrame;

        /// <summary>
        /// Set while a text field has focus, so typing does not move the character.
        /// </summary>
        public bool lock_User_Keyboard_Mouse_Input;
    }
}
