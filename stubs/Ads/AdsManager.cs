// Stand-in for the ads service: interstitials and rewarded videos are recorded, and every rewarded video counts as watched.
using System;
using UnityEngine;

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager();

	public int interstitialsShown;
	public int rewardedVideosShown;

	public void ShowInterstitial()
	{
		interstitialsShown++;
		Debug.Log("Ads: interstitial " + interstitialsShown + " shown");
	}

	public void ShowRewardedVideo(Action onWatched)
	{
		rewardedVideosShown++;
		Debug.Log("Ads: rewarded video " + rewardedVideosShown + " watched");
		if (onWatched != null) onWatched();
	}
}
