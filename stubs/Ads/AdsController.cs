// Stand-in for the ads mediation's statistics calls: each call is recorded with its value.
using System.Collections.Generic;

public static class AdsController
{
	public static readonly List<string> calls = new List<string>();

	public static void ShowInterstitials() { calls.Add("ShowInterstitials"); }
	public static void ShowRewarded() { calls.Add("ShowRewarded"); }
	public static void AddDead() { calls.Add("AddDead"); }
	public static void AddDeadCriminalsQuest() { calls.Add("AddDeadCriminalsQuest"); }
	public static void StartQuest(int progress) { calls.Add("StartQuest " + progress); }
	public static void StopQuest(int progress) { calls.Add("StopQuest " + progress); }
}
