/*
 * Keeps pools of inactive prefab copies under this object and reuses them instead of instantiating
 * new ones. Callers pass their own dictionary, keyed by the prefab's instance ID, to both
 * CreatePool and ReuseObject. GameWorldEventSystem registers a game world and then broadcasts zone
 * trigger events to its subscribers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using IxvaVo;
using IxvaVo.GameContent;
using MelvoLor.Utility;

public class SpawnPoolManager : MonoBehaviour
{
    private static SpawnPoolManager _Script;
    /// <summary>
    /// Looks the manager up in the scene on first use, and again whenever the cached one is null or
    /// destroyed.
    /// </summary>
    public static SpawnPoolManager instance
    {
        get
        {
            if (_Script == null)
            {
                _Script = FindObjectOfType<SpawnPoolManager>();
            }
            return _Script;
        }
    }

    public void CreatePool(GameObject prefab, int poolSize, Dictionary<int, Queue<GameObject>> poolDictionary)
    {
        int poolKey = prefab.GetInstanceID();

        // A prefab already pooled in this dictionary is left as is, so a second call with a larger
        // size does not grow the pool.
        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new Queue<GameObject>());

            for(int i = 0; i < poolSize; i++)
            {
                GameObject newObject = Instantiate(prefab, this.transform);
                newObject.SetActive(false);

                poolDictionary[poolKey].Enqueue(newObject);
            }
        }
    }

    public void ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation, Dictionary<int, Queue<GameObject>> poolDictionary)
    {
        int poolKey = prefab.GetInstanceID();

        // A prefab with no pool in this dictionary is ignored.
        if (poolDictionary.ContainsKey(poolKey))
        {
            // Round-robin: takes the oldest object and queues it again at the back, so with N
            // objects the (N+1)th reuse moves the first again and shows it. Dequeue throws on an
            // empty queue.
            GameObject objectToReuse = poolDictionary[poolKey].Dequeue();

            // Position and rotation are set before activation, so anything run on enable sees the
            // new placement.
            objectToReuse.transform.position = position;
            objectToReuse.transform.rotation = rotation;
            objectToReuse.SetActive(true);
    
            poolDictionary[poolKey].Enqueue(objectToReuse);
        }
    }
}

#region GameWorld Event System

public struct GameWorldEventSystem
{
    private GameWorld thisGameworld;


    public event System.Action<ZoneSectionTriggerEvent> ZonesEventAnnouncements;


    public void Ref_GameWorld(GameWorld gameWorld)
    {
        thisGameworld = gameWorld;
    }

    public void Announce_Local_GameWorld_ZonesEvent(ZoneSectionTriggerEvent eventdata)
    {
        // Ref_GameWorld must run first; until then every announcement is dropped with a log.
        if (thisGameworld == null)
        {
            Debug.Log("Zone event can not be broadcast because -> GamwWorld Reference Not Found.");

            return;
        }

        if (ZonesEventAnnouncements != null)
        {
            ZonesEventAnnouncements(eventdata);
        }

    }
}
#endregion
