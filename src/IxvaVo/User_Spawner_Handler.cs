using IxvaVo;
using System.Collections.Generic;
using UnityEngine;

namespace IxvaVo
{
    public class User_Spawner_Handler : MonoBehaviour
    {
        public Queue<LivingEntity_DataBaseTemplate> SpawnQueue;            // network type, network ID, identity_Data  - the Identity data between client and network should be the same and should also be the same type as the entity that both are spawning ie "Player" etc. from latter in gameconstants.cs.

        private GameObject player;
        public Transform spawnPoint;

        /// <summary>
        /// Spawns the local player once, using the login name and ID when online and a fixed name
        /// with the public ID offline. The stored user key is always DeviceUser_PublicID.
        /// </summary>
        public void Spawn_Offline_Online_DeviceUser()
        {
            if (GameWorld._Script != null && GameWorld._Script.spawnManager.GameObjectsDataBaseTemplate.globalUserPrefab != null)
            {
                // The transform values are copied into templates because Spawn takes
                // Vector3Template. Euler angles in degrees round-trip through Quaternion.Euler.
                Vector3Template _spawnPositon = new Vector3Template()
                {
                    x = spawnPoint.position.x,
                    y = spawnPoint.position.y,
                    z = spawnPoint.position.z
                };

                Vector3Template _spawnRotation = new Vector3Template()
                {
                    x = spawnPoint.eulerAngles.x,
                    y = spawnPoint.eulerAngles.y,
                    z = spawnPoint.eulerAngles.z
                };

                // An online device user is keyed by DeviceUser_PublicID in the dictionary but
                // spawned with the private ID. Spawn checks the ID it is given, so this outer
                // check stops a second device spawn.
                if (!GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID))
                {
                    // Online
                    if (GameWorld._Script.isOnline)
                    {
                        Spawn(LoginClient._Script.DeviceUser_NAME, LoginClient._Script.DeviceUser_PrivateID, _spawnPositon, _spawnRotation);
                        Debug.Log("Spawning Device User online");
                        return;
                    }

                    // Offline
                    Spawn("Offline_Player", GameWorld._Script.DeviceUser_PublicID, _spawnPositon, _spawnRotation);
                    Debug.Log("Spawning Device User Offline");
                }
                else
                {
                    Debug.LogError("User Already Exist In: GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary");
                }
            }
            else
            {
                Debug.LogError("Cant Find the objec to spawn: The Spawnable Objects - Container scriptable-object Isnt Available");
            }
        }

        /// <summary>
        /// Add any logic we want to happen when the player spawns. << This Function Is Called By : NetworkDataStreamHandler >>
        /// </summary>
        // << @param: position - is used to tell the game where to put the model for this caller >>
        // << @param: rotation  - is used to tell the game where to orient the model for this caller >>
        public void Spawn(string Name, string ID, Vector3Template position, Vector3Template rotation)
        {
            // This function is responsible for : making a global player prefab, adding the data template to it, placing it into the player container, and Adding it to the live player list. 

            // Prepere the live global users prefab to be spawned and initilizided by the database.
            GameObject _liveGlobalUserPrefab = Instantiate(GameWorld._Script.spawnManager.GameObjectsDataBaseTemplate.globalUserPrefab);

            // Return no new global user is to be added since a user with this publicID already exist.
            if (GameWorld._Script == null || GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(ID))
            {
                // The duplicate-ID case returns before any registration, leaving the original
                // entry untouched.
                Destroy(_liveGlobalUserPrefab);
                return;
            }

            // << Check for Errors if the prefab is missing >>
            if (GameWorld._Script.spawnManager.GameObjectsDataBaseTemplate.globalUserPrefab == null)
            {
                // These checks only log, so execution goes on and fails later if the prefab or its
                // components are missing.
                Debug.LogError("GlobalPlayer_Prefab is missing from objects database template");
            }

            // << Check for Errors if the scripts are missing from the prefab >> There could be more scripts missing from this list.
            if (_liveGlobalUserPrefab.GetComponent<GlobalUser>() == null || _liveGlobalUserPrefab.GetComponent<Entity>() == null)
            {
                Debug.LogError("GlobalPlayer_Prefab is missing scripts, there could be more scripts missing");
            }

            // Set the global users prefab position
            _liveGlobalUserPrefab.transform.SetPositionAndRotation(new Vector3(position.x, position.y, position.z), Quaternion.Euler(rotation.x, rotation.y, rotation.z));

            GlobalUser _theLiveUser = _liveGlobalUserPrefab.GetComponent<GlobalUser>();
            _theLiveUser._Entity = _theLiveUser.GetComponent<Entity>();
            _theLiveUser.isConnected = GameWorld._Script.isOnline;

            // << Name and ID >>
            _theLiveUser._Entity.IdentityData.NAME = Name;
            _theLiveUser._Entity.IdentityData.ID = ID;
            _theLiveUser._Entity.IdentityData.TYPE = "USER";

            // Online, only the ID equal to the login's private ID becomes the device user and
            // takes its zone from the login data.
            if (_theLiveUser.isConnected && ID == LoginClient._Script.DeviceUser_PrivateID)
            {
                _theLiveUser.isDeviceUser = true;
                _theLiveUser._Entity.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Number = LoginClient._Script.DeviceUser_Zone_Number;
                _theLiveUser._Entity.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Section_Number = LoginClient._Script.DeviceUser_Zone_Section_Number;
            }

            // Offline with no LoginClient, the user is the device user and zone 1, section 1 are
            // forced so its saved location data is rewritten.
            if (!_theLiveUser.isConnected && LoginClient._Script == null)
            {
                _theLiveUser.isDeviceUser = true;

                // << Forcing json data to update  >>
                _theLiveUser._Entity.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Number = 1;
                _theLiveUser._Entity.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Section_Number = 1;
            }

            // << Add Platform User Responsiblies To our user prefab and Initialize >>
            if (_theLiveUser.isDeviceUser)
            {
                _liveGlobalUserPrefab.name = "Device_User: " + Name;
                Debug.Log("Device_User: " + Name);
            }
            else
            {
                _liveGlobalUserPrefab.name = "Global_User: " + Name;
                Debug.Log("Global_User: " + Name);
            }

            // << Add a callback to the loaded global user when it is time to render them to the dictionary so that the game isnt exploited by clients that havn't rendered the character models for this global user yet >>
            _theLiveUser._Entity.IdentityData.User_Status = new User_Status_Constructor_Class { isSpawning = true, Combat_Status = new Combat_Status_Constructor_Class() };

            if (_theLiveUser._Entity.thisGlobalUser == null)
            {
                _theLiveUser._Entity.thisGlobalUser = _theLiveUser;
            }

            if (_theLiveUser.On_Initialize_GlobalUser_Callback())
            {
                // << if is device user then we want to tell the GameWorld_ManagerSystem that this is the DeviceUser PublicID for all Network runtime instances going forward. >>
                if (_theLiveUser.isDeviceUser)
                {
                    // The device user resets the iteration ID list before its entry is added, so
                    // it becomes the only listed ID. Dictionary.Add throws if the public ID is
                    // already present.
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary_IDs_List_For_RunTime_Iteration.Clear();
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.Add(GameWorld._Script.DeviceUser_PublicID, _theLiveUser._Entity);

                    if (!GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary_IDs_List_For_RunTime_Iteration.Contains(GameWorld._Script.DeviceUser_PublicID))
                    {
                        GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary_IDs_List_For_RunTime_Iteration.Add(GameWorld._Script.DeviceUser_PublicID);
                    }
                }
                else
                {
                    // Other users are keyed by their own ID in both the dictionary and the list.
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.Add(ID, _theLiveUser._Entity);
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary_IDs_List_For_RunTime_Iteration.Add(ID);
                }

                // isSpawn_Completed stays false when initialization fails, and the user is then
                // never registered.
                _theLiveUser.isSpawn_Completed = true;
            }

            if (!_theLiveUser.isConnected)
            {
                // This assumes the offline user is already registered under the public ID. If
                // initialization failed, the indexer throws KeyNotFoundException.
                GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].thisGlobalUser._NetworkCamera.EnableCamera();
                GameWorld._Script.scene_Transition_Manager.Load();
            }

            Debug.Log("Spawned " + Name);
        }
    }
}
