/*
 * Polls twice a second for an enabled third-person controller within one metre; a hit credits 100
 * money, plays the sound, hides the children and schedules removal, and OnDestroy reports a miss
 * only when no hit occurred.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class MoneyPachka : MonoBehaviour
{
    /// <summary>
    /// Set on collection so OnDestroy does not also report this bundle as missed.
    /// </summary>
    private bool _isReceived;

    private void Start()
    {
        MediatorUnityAnalytics.CreateMoney();
        Destroy(gameObject, 20);
        // First check after one second, then every half second, until the 20-second destroy.
        InvokeRepeating("DoIt", 1, 0.5f);
    }

    private void DoIt()
    {
        ThirdPersonUserControl[] controls = FindObjectsOfType<ThirdPersonUserControl>();
        foreach (ThirdPersonUserControl control in controls)
        {
            if (control.enabled && Vector3.Distance(control.transform.position, transform.position) < 1)
            {
                CharParameters.inst.Money += 100;
                GetComponent<AudioSource>().Play();
                MediatorUnityAnalytics.MoneyReceived();
                _isReceived = true;
                enabled = false;
                CancelInvoke("DoIt");
                // GetComponentsInChildren also returns the root, which is skipped because
                // deactivating it would stop its AudioSource.
                foreach (Transform child in transform.GetComponentsInChildren<Transform>())
                {
                    if (child != transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                Destroy(gameObject, 1);
                return;
            }
        }
    }

    void OnDestroy()
    {
        if (!_isReceived)
        {
            MediatorUnityAnalytics.MissingMoney();
        }
    }
}
