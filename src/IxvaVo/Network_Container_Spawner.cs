using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// Creates the empty container objects that spawned network objects are parented under. Only
    /// the first enabled instance registers in _Script.
    /// </summary>
    public class Network_Container_Spawner : MonoBehaviour
    {
        public static Network_Container_Spawner _Script;

        // The Global Network object parent holder that contains all other containers;
        public GameObject NetworkContainers;

        // The Global Users Container
        public GameObject GlobalUserContainer;

        // The Camera Container
        public GameObject NetworkCameraContainer;

        // The Device User Container
        public GameObject DeviceUserContainer;

        // Before the game world is to the end of its start function
        private void OnEnable()
        {
            if (_Script == null)
            {
                _Script = this;
            }
            else
            {
                // A duplicate only disables itself, while its Awake still builds its own
                // containers. NetworkCameraContainer is never created here.
                enabled = false;
            }
        }

        // This script runs before others of lower order and after the OnEnable Function on all Scripts.
        private void Awake()
        {
            // new GameObject() places the object at the scene root, so it is reparented under this
            // transform before being named.
            NetworkContainers = new GameObject();
            NetworkContainers.transform.SetParent(transform);
            NetworkContainers.name = "NetworkContainers";

            GlobalUserContainer = new GameObject();
            GlobalUserContainer.transform.SetParent(NetworkContainers.transform);
            GlobalUserContainer.name = "Network_Global_Users_Container";

            DeviceUserContainer = new GameObject();
            DeviceUserContainer.transform.SetParent(NetworkContainers.transform);
            DeviceUserContainer.name = "DeviceUserContainer";
        }
    }
}
