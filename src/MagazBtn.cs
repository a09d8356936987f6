/*
 * Toggles the shop panel on each click, requesting interstitial ads whenever a click opens it.
 */
using UnityEngine;

public class MagazBtn : MonoBehaviour {

	public Transform magaz;

	void Start() {

	}

	public void OnClick() {

		magaz.gameObject.SetActive (!magaz.gameObject.activeSelf);
		// Read after toggling, so only opening triggers ads.
		if (magaz.gameObject.activeSelf) {
			MediatorUnityAnalytics.ShowInterstitialAds();
			AdvertisingController.AddInterstitial();
			AdsController.ShowInterstitials();
			AdsManager.Instance.ShowInterstitial();
		}
	}
}
