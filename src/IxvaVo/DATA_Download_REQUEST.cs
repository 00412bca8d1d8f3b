/*
 * Serializable record carrying an event name, an entity ID and a data type.
 */
using UnityEngine;
using System;

namespace IxvaVo {
    [Serializable]
    public class DATA_Download_REQUEST
    {
        public string event_name;
        
        public string entity_ID;

        public string data_type;
    }
}
