/*
 * Holds a serialized list of NPC prefabs, each tagged with a type, and hands them out by prefab
 * name or by type. A single shared instance is loaded lazily from Resources; if no asset is found,
 * one is created empty in memory, and every lookup on it then throws because its list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Object for pull of all particular Npc types and Npcs itself.
/// </summary>
public class NpcAsset : ScriptableObject
{
    /// <summary>
    /// Each entry pairs a type with a prefab, and both lookups scan this list in order.
    /// </summary>
    public List<NpcItem> Npcs = new List<NpcItem>();

    #region Properties & Indexers

    /// <summary>
    /// Path to the Asset file.
    /// </summary>
    private const string NPCAssetPath = "Resources";

    /// <summary>
    /// Name of Asset file.
    /// </summary>
    private const string NPCAssetName = "NpcAsset";

    /// <summary>
    /// Format of Asset file.
    /// </summary>
    private const string NPCAssetExtension = ".asset";

    /// <summary>
    /// All-Game instance of NpcAsset.
    /// </summary>
    private static NpcAsset instance;

    /// <summary>
    /// Instance of NpcAsset.
    /// </summary>
    public static NpcAsset Instance
    {
        get
        {
            if (instance == null) // Looking for existing object
            {
                // Resources.Load takes a name relative to any Resources folder without its
                // extension, so only the name constant is used here.
                instance = Resources.Load<NpcAsset>(NPCAssetName);

                if (instance == null) // Creatibg new object
                {
                    instance = CreateInstance<NpcAsset>();
                }
            }
            return instance;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Get particular NPC, found by name.
    /// </summary>
    /// <param name="npcName">Name of needed NPC.</param>
    /// <returns>NPC.</returns>
    public Transform GetExactNpc(string npcName)
    {
        // Matching is exact and case-sensitive on the prefab's object name, and duplicates are
        // kept in list order.
        Transform[] exactNpcs = (from npc in Npcs
                               where npc.npcPrefab.name.Equals(npcName)
                               select npc.npcPrefab).ToArray();

        if (exactNpcs.Count() < 1)
        {
            throw new Exception("There is no Npc with such name.");
        }

        // When several prefabs share the name, the first in list order wins after a log message.
        if (exactNpcs.Count() > 1)
        {
            Debug.Log("There are too many Npcs with such name. Returning the first one.");
        }

        return exactNpcs[0];
    }

    /// <summary>
    /// Get random NPC of certain type or just random NPC.
    /// </summary>
    /// <param name="requiredType">Required Npc type.</param>
    /// <returns>NPC.</returns>
    public Transform GetRandomNpc(NpcTypes.NpcType requiredType = NpcTypes.NpcType.none)
    {
        // The default none means any type, so the whole list is sampled.
        if (requiredType == NpcTypes.NpcType.none)
        {
            if (Npcs.Count < 1)
            {
                throw new Exception("There is no Npc.");
            }

            // Random.Range with int arguments excludes its upper bound, so for 4 entries it
            // returns 0 to 3, always a valid index.
            return Npcs[UnityEngine.Random.Range(0, Npcs.Count)].npcPrefab;
        }
        else
        {
            Transform[] exactNpcs = (from npc in Npcs
                                    where npc.npcType.Equals(requiredType)
                                    select npc.npcPrefab).ToArray();

            if (exactNpcs.Count() < 1)
            {
                throw new Exception("There is no Npc with such type.");
            }

            return exactNpcs[UnityEngine.Random.Range(0, exactNpcs.Count())];
        }
    }

    #endregion
}

[Serializable]
public class NpcItem
{
    public NpcTypes.NpcType npcType;
    public Transform npcPrefab;
}
