using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// A living entity's identity data, and the global user that plays it, if any.
    /// </summary>
    public class Entity : MonoBehaviour
    {
        public LivingEntity_DataBaseTemplate IdentityData;
        public GlobalUser thisGlobalUser;
    }
}
