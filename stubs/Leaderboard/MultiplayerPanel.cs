// Stand-in for the games service's leaderboard: opening it is counted and written through Debug.Log.
using UnityEngine;

public static class MultiplayerPanel
{
	public static int leaderboardShown;

	public static void ShowLeaderboard()
	{
		leaderboardShown++;
		Debug.Log("Leaderboard: shown");
	}
}
