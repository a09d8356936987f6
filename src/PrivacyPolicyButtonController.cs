/*
 * Shows a check mark for whether the privacy policy was accepted and opens the policy window on
 * request. The first instance to run Start becomes the static Instance, and any later one destroys
 * its own GameObject. AcceptPrivatePolicy logs analytics and, when an instance exists, stores the
 * acceptance and refreshes the mark.
 */
using UnityEngine;

public class PrivacyPolicyButtonController : MonoBehaviour
{
    public static PrivacyPolicyButtonController Instance = null;

    public GameObject privacyPolicyAcceptImage;

    /// <summary>
    /// An absent key reads as 0, so a fresh install shows no check mark.
    /// </summary>
    static bool AcceptPrivacyPolicy
    {
        get { return PlayerPrefs.GetInt("AcceptPrivacyPolicy", 0) == 1; }
        set { PlayerPrefs.SetInt("AcceptPrivacyPolicy", value ? 1 : 0); }
    }

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            ShowCheck();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowCheck()
    {
        privacyPolicyAcceptImage.SetActive(AcceptPrivacyPolicy);
    }

    public void SetAcceptPrivacyPolicy()
    {
        AcceptPrivacyPolicy = true;
        ShowCheck();
    }

    public static void AcceptPrivatePolicy()
    {
        MediatorUnityAnalytics.CustomEvent("privacy_policy_accept_button");

        if (Instance != null)
        {
            Instance.SetAcceptPrivacyPolicy();
        }
    }

    public void ShowWindowPrivacyPolicy()
    {
        MediatorUnityAnalytics.CustomEvent("privacy_policy_open_window");

        PrivacyPolicyUI.ShowStatic();
    }
}
