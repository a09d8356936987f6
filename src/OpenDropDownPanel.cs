/*
 * Sends the dropdown analytics event on Start only if no living instance has already sent it;
 * OnDestroy clears the shared flag.
 */
using UnityEngine;

public class OpenDropDownPanel : MonoBehaviour
{
    static bool Success = false;

    void Start()
    {
        if (Success)
            return;

        MediatorUnityAnalytics.CustomEvent("quality_settings_open_dropdown");

        Success = true;
    }

    void OnDestroy()
    {
        Success = false;
    }
}
