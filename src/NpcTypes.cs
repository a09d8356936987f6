/*
 * Declares the NPC categories used to tag catalogue entries, with none meaning no type filter.
 */
using UnityEngine;

/// <summary>
/// Script for Npc types.
/// </summary>
public class NpcTypes : MonoBehaviour
{
    public enum NpcType
    {
        none,
        mainCharacter,
        footPassangers,
        shooters,

        bosses,

        criminals,
        cops,
        cree
    };
}
