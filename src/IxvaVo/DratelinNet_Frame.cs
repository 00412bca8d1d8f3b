using System;
using System.Collections.Generic;

namespace IxvaVo
{
    /// <summary>
    /// Four device user inputs sent together; each input waits in the second queue until the
    /// server acknowledges it.
    /// </summary>
    public class DratelinNet_Frame
    {
        public Queue<Dratelin_Net_Input_Sequence_Renderer> Frame_Input_Sequence_Renderers = new Queue<Dratelin_Net_Input_Sequence_Renderer>();
        public Queue<Dratelin_Net_Input_Sequence_Renderer> Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement = new Queue<Dratelin_Net_Input_Sequence_Renderer>();
        public bool isAcknowledge;
        public int Default_Resent_Amount;
    }

    /// <summary>
    /// One frame of the device user's input as sent to the server: its pose, the keyboard's
    /// horizontal and vertical axes, and the abilities in use (index 0 is 1 while casting).
    /// </summary>
    [Serializable]
    public class DratelinNet_UDP_GlobalUserInput_Sequence_Packet
    {
        public string _id;
        public string event_name;
        public string data_type;
        public float AckNo;
        public float SeqNo;
        public int PkgSz;
        public float[] pos = new float[3];
        public float[] rot = new float[3];
        public float[] KB_HV = new float[2];
        public float[] abilities = new float[1];
    }
}
