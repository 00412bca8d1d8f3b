using System;

namespace MelvoLor
{
    /// <summary>
    /// A download request that also names what the server is asked to do.
    /// </summary>
    [Serializable]
    public class GameClient_Data_Download_REQUEST : IxvaVo.DATA_Download_REQUEST
    {
        public string request;
    }
}
