/*
 * Keeps the player's experience, gold and progress counters in PlayerPrefs. The level is the last
 * PlayerLevels threshold the experience has reached, and OnLevelUp is raised once for every level
 * gained.
 */
using System;
using UnityEngine;

public static class AchievementsManager
{
	public static event Action<int> OnLevelUp;

	/// <summary>
	/// Experience needed for each level 0..99, ascending: 0, 100, 300, 600...
	/// </summary>
	public static readonly int[] PlayerLevels = CreatePlayerLevels();

	private const string xpKey = "XP";
	private const string goldKey = "Money";
	private const string progressKey = "Progress_";

	public static int CurrentXP
	{
		get { return PlayerPrefs.GetInt(xpKey, 0); }
	}

	public static int CurrentGold
	{
		get { return PlayerPrefs.GetInt(goldKey, 0); }
	}

	public static int CurrentLvl
	{
		get
		{
			int level = 0;
			while (level + 1 < PlayerLevels.Length && CurrentXP >= PlayerLevels[level + 1])
			{
				level++;
			}
			return level;
		}
	}

	public static void AddXP(int count)
	{
		int oldLevel = CurrentLvl;
		PlayerPrefs.SetInt(xpKey, CurrentXP + count);
		PlayerPrefs.Save();
		int newLevel = CurrentLvl;
		for (int level = oldLevel + 1; level <= newLevel; level++)
		{
			if (OnLevelUp != null)
			{
				OnLevelUp(level);
			}
		}
	}

	public static void AddGold(int count)
	{
		PlayerPrefs.SetInt(goldKey, CurrentGold + count);
		PlayerPrefs.Save();
	}

	public static void RemoveGold(int count)
	{
		AddGold(-count);
	}

	public static void AddProgress(string id, int count)
	{
		PlayerPrefs.SetInt(progressKey + id, PlayerPrefs.GetInt(progressKey + id, 0) + count);
		PlayerPrefs.Save();
	}

	private static int[] CreatePlayerLevels()
	{
		int[] levels = new int[100];
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = 50 * i * (i + 1);
		}
		return levels;
	}
}
