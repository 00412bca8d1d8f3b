using System.Collections.Generic;
using UnityEngine;
namespace IxvaVo
{

    /// <summary>
    /// 
    /// The Gameworld spawn object dastbase Container.
    /// 
    /// </summary>

    [CreateAssetMenu(fileName = "GameWorldSpawnableObjectsDataBase", menuName = "SpawnableObjects/GameWorldObjectDataBase")]
    public class GameWorldObjectsDataBase : ScriptableObject
    {
        /// <summary>
        /// Central list of spawnable prefabs, referenced by SpawnManager and read when spawning
        /// users.
        /// </summary>
        [Header("NeverRage Dungeons and Dragons Catalogue")]
        public GameObject NetworkCamera;
        /// <summary>
        /// User_Spawner_Handler refuses to spawn a device user when this prefab is unassigned.
        /// </summary>
        public GameObject globalUserPrefab;

        [Header("Astral Hound")]
        [Space(10)]
        public GameObject AstrialHound_Prefab;

        [Header("Astral Projections")]
        [Space(10)]
        public GameObject Humanoid_Astral_Projection;
        public GameObject Non_Humanoid_Astral_Projection;

        /// <summary>
        /// The six race headers below list a male and a female prefab for each race.
        /// </summary>
        [Header("The 6 Races")]
        [Space(10)]

        [Header("Dragon Born Race")]
        [Space(10)]
        public GameObject Male_DragonBorn_Prefab;
        public GameObject Female_DragonBorn_Prefab;

        [Header("Gnome Race")]
        [Space(10)]
        public GameObject Male_Gnome_Prefab;
        public GameObject Female_Gnome_Prefab;

        [Header("Elf Race")]
        [Space(10)]
        public GameObject Male_Elf_Prefab;
        public GameObject Female_Elf_Prefab;

        [Header("Half_Orc Race")]
        [Space(10)]
        public GameObject Male_Half_Orc_Prefab;
        public GameObject Female_Half_Orc_Prefab;

        [Header("Human Race")]
        [Space(10)]
        public GameObject Male_Human_Prefab;
        public GameObject Female_Human_Prefab;

        [Header("Tiefling Tiefling")]
        [Space(10)]
        public GameObject Male_Tiefling_Prefab;
        public GameObject Female_Tiefling_Prefab;

        // << Dont overwrite this when retreaving data from the resources file in the network system and by default it stores only one type of the global user prefab for this purpose. >>
        public Queue<GameObject> globalUserPrefab_SpawnPool = new Queue<GameObject>();
    }
}
