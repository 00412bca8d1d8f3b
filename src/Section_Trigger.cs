/*
 * While a device user's collider stays in this trigger, checks the user's recorded zone section
 * and then runs a camera cut scene. The cut scene swaps the device user's network camera for
 * cutSceneCamera, then swaps back once that camera is within one unit of
 * cutSceneCameraEndPosition. ZoneSectionTriggerEvent is the payload GameWorldEventSystem announces
 * for zone events.
 */
using System.Collections.Generic;
using UnityEngine;
using IxvaVo;

public class Section_Trigger : MonoBehaviour
{
    public int SectionNumber;

    public int cutSceneTriggerNumber;
    public Camera cutSceneCamera;
    public Transform cutSceneCameraEndPosition;
    private float distance;

    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<GlobalUser>() != null)
        {
            GlobalUser user = other.GetComponent<GlobalUser>();
            Entity _Entity = user.gameObject.GetComponent<Entity>();

            // Only the local device user triggers anything, and section 0 turns the trigger off.
            if (user.isDeviceUser == false || SectionNumber == 0)
            {
                return;
            }

            // A section mismatch stops here only in zone 1; in other zones it falls through to the
            // cut scene.
            if (_Entity.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Section_Number != SectionNumber)
            {
                if (_Entity.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Number == 1)
                {
                    // In zone 1 this always returns; when the zone manager, world, database or
                    // Deva NPC entry is missing, it first prints each stored NPC.
                    if (Zone1Manager._Script == null || GameWorld._Script == null || GameWorld._Script.DataBase == null || GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary.ContainsKey("Deva") == false)
                    {
                        // With no game world or database there is nothing to list.
                        if (GameWorld._Script != null && GameWorld._Script.DataBase != null)
                            foreach (KeyValuePair<string, Entity> entity in GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary)
                            {
                                print(entity.Value.IdentityData.NAME + "is not saved. Check [Launcher_Update_Manager] to ensure data are being saved and loaded properly");
                            }
                    }

                    return;
                }
            }

            // Only number 1 has a cut scene; any other non-zero number does nothing.
            if (cutSceneTriggerNumber == 0)
            {
                return;
            }

            if (cutSceneTriggerNumber == 1)
            {
                if (cutSceneCamera.gameObject.activeInHierarchy == false)
                {
                    // The swap needs the device user's entity registered under
                    // DeviceUser_PublicID; otherwise neither camera changes.
                    if (GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID))
                    {
                        GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].GetComponent<GlobalUser>()._NetworkCamera.gameObject.SetActive(false);
                        cutSceneCamera.gameObject.SetActive(true);
                    }
                }

                if (cutSceneCameraEndPosition == null)
                {
                    return;
                }

                distance = Vector3.Distance(cutSceneCamera.transform.position, cutSceneCameraEndPosition.transform.position);

                // At, for example, 0.8 units from the end point the cut scene ends and the view
                // returns to the network camera.
                if (distance < 1.0f)
                {
                    // The network camera comes back only when the device user is registered.
                    if (GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID))
                        GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].GetComponent<GlobalUser>()._NetworkCamera.gameObject.SetActive(true);
                    cutSceneCamera.gameObject.SetActive(false);
                }

                return;
            }
        }
    }
}

/// <summary>
/// Zone and section numbers are floats here, unlike the int SectionNumber on the trigger.
/// </summary>
[System.Serializable]
public class ZoneSectionTriggerEvent
{
    public string entity_id;
    public string event_type;
    public string event_name;
    public float zoneNumber;
    public float sectionNumber;
}
