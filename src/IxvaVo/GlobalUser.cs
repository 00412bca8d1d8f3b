using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// A user in the game world. The device user, the one playing on this device, also owns the
    /// input cache, the packet emitter, the network IO manager and the network camera.
    /// </summary>
    public class GlobalUser : MonoBehaviour
    {
        public bool isDeviceUser;
        public bool isConnected;
        public bool isSpawn_Completed;

        public Entity _Entity;
        public CharacterController characterController;
        public Barbarian_Class _Barbarian_Class;
        public NetworkCamera _NetworkCamera;

        public DeviceUser_Network_Packets_Emitter deviceUser_Network_Packets_Emitter;
        public Device_User_KeyBoard_Mouse_Input device_User_KeyBoard_Mouse_Input;
        public Device_User_CharacterController_Free_Movement device_User_CharacterController_Free_Movement;
        public DratelinNet_GameClient_IO_Manager _Network_Manager;

        /// <summary>
        /// Takes the user's components and, for the device user, sets up its input, networking
        /// and camera. False when a part it needs is missing.
        /// </summary>
        public bool On_Initialize_GlobalUser_Callback()
        {
            _Entity = GetComponent<Entity>();
            characterController = GetComponent<CharacterController>();
            _Barbarian_Class = GetComponent<Barbarian_Class>();

            if (_Entity == null || characterController == null || _Barbarian_Class == null)
            {
                Write(name + " is missing its Entity, CharacterController or Barbarian_Class");
                return false;
            }

            if (isDeviceUser)
            {
                GameObject networkCameraPrefab = GameWorld._Script.spawnManager.GameObjectsDataBaseTemplate.NetworkCamera;

                if (networkCameraPrefab == null || networkCameraPrefab.GetComponent<NetworkCamera>() == null)
                {
                    Write("The NetworkCamera prefab is missing from the objects database template");
                    return false;
                }

                device_User_KeyBoard_Mouse_Input.inputCache = new DratelinNet_UDP_GlobalUserInput_Sequence_Packet();
                device_User_CharacterController_Free_Movement.Set_Default_Values(this);
                deviceUser_Network_Packets_Emitter.Set_Default_Values(this);
                _Network_Manager.Set_Default_Values(isConnected, this);

                // The camera stays off until EnableCamera, so it does not take over Camera.main early.
                _NetworkCamera = Instantiate(networkCameraPrefab, transform).GetComponent<NetworkCamera>();
                _NetworkCamera.gameObject.SetActive(false);
            }

            return true;
        }

        /// <summary>
        /// Each frame the device user starts a fresh input packet from the keyboard, so packets
        /// already queued for the server keep their own values.
        /// </summary>
        void Update()
        {
            if (!isDeviceUser || !isSpawn_Completed || !device_User_KeyBoard_Mouse_Input.can_runDratelinNetFrame)
            {
                return;
            }

            DratelinNet_UDP_GlobalUserInput_Sequence_Packet packet = new DratelinNet_UDP_GlobalUserInput_Sequence_Packet();

            if (!device_User_KeyBoard_Mouse_Input.lock_User_Keyboard_Mouse_Input)
            {
                packet.KB_HV[0] = Axis(KeyCode.D, KeyCode.A);
                packet.KB_HV[1] = Axis(KeyCode.W, KeyCode.S);
            }

            device_User_KeyBoard_Mouse_Input.inputCache = packet;

            _Barbarian_Class.Get_Current_Abilities_From_KeyBoard_InPut();
        }

        static float Axis(KeyCode positive, KeyCode negative)
        {
            return (Input.GetKey(positive) ? 1 : 0) - (Input.GetKey(negative) ? 1 : 0);
        }

        public void Write(string str)
        {
            print(str);
        }
    }
}
