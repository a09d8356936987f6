/*
 * Serializable entry holding an NpcType together with a count, an isRandom flag and a keyName.
 */
using System;

[Serializable]
public class EnemyItem
{
    public NpcTypes.NpcType npcType;
    public int count;
    public bool isRandom;
    public string keyName;
}
