/*
 * Keeps two separate counters in PlayerPrefs, one for interstitial ads and one for reward videos.
 * Each Add method reads the stored value, which defaults to zero, and writes it back plus one. The
 * Set methods overwrite the value directly.
 */
using UnityEngine;

public class AdvertisingController
{
    static string _nameCountIntestitialsPrefs = "count_ads_interstitial_for_game";

    static string _nameCountRewardVideoPrefs = "count_ads_rewardvideo_for_game";



    public static int GetCountIntersitial()
    {
        return PlayerPrefs.GetInt(_nameCountIntestitialsPrefs, 0);
    }
    public static void AddInterstitial()
    {
 
        SetCountIntersitial(GetCountIntersitial() + 1);
    }
    public static void SetCountIntersitial(int count)
    {
        PlayerPrefs.SetInt(_nameCountIntestitialsPrefs, count);
    }

    public static int GetCountRewardVideo()
    {
        return PlayerPrefs.GetInt(_nameCountRewardVideoPrefs, 0);
    }
    public static void AddRewardVideo()
    {
        SetCountRewardVideo(GetCountRewardVideo() + 1);
    }
    public static void SetCountRewardVideo(int count)
    {
        PlayerPrefs.SetInt(_nameCountRewardVideoPrefs, count);
    }
}
