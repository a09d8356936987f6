/*
 * A trigger zone offers a rewarded video when the player enters it, at most once per cooldown
 * window. Accepting starts the video, whose callback restores health and/or stamina as configured.
 * Accepting also marks a quest completed straight away.
 */
using UnityEngine;

public class RestoreParametersTrigger : MonoBehaviour
{
    /// <summary>
    /// Zero means no offer has been made yet.
    /// </summary>
    private float _lastTime;
    [SerializeField] private bool _restoreHealth;
    [SerializeField] private bool _restoreStamina;
    [SerializeField] private string _message;
    [SerializeField] private float _limitTime = 30f;

    private void OnTriggerEnter(Collider c)
    {
        // Comparing roots lets any child collider of the player count as the player.
        if (c.transform.root == CharParameters.inst.transform)
        {
            // With a 30 s limit and an offer at 10 s, re-entering at 35 s (25 s elapsed) is
            // ignored, but re-entering at 40 s is offered again. The zero check lets the first
            // offer through even before 30 s of play. Declining still uses up the window.
            if(Time.time - _lastTime >= _limitTime || _lastTime ==0)
            {
                _lastTime = Time.time;

                MediatorUnityAnalytics.OfferRewardedVideo();

                DialogWindow.Show (XLocalization.Get(_message), OnAccept);
            }
        }
    }

    private void OnAccept()
    {
        MediatorUnityAnalytics.ShowRewardedVideo();

        AdvertisingController.AddRewardVideo();
        AdsController.ShowRewarded ();
        
        AdsManager.Instance. ShowRewardedVideo(delegate() {
            if (CharParameters.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>() && CharParameters.inst.GetComponent<CharLife>())
            {
                CharLife charlife = CharParameters.inst.GetComponent<CharLife>();
                UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter charmove = CharParameters.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();

                if (_restoreHealth)
                {
                    // Analytics records the values from before the restore.
                    MediatorUnityAnalytics.OpenHotdog((int)charlife.currentHealth, (int)charmove.staminaParam);
                    charlife.RestoreHealth();
                }

                if (_restoreStamina)
                {
                    MediatorUnityAnalytics.OpenIcecream((int)charlife.currentHealth, (int)charmove.staminaParam);
                    charmove.staminaParam = charmove.staminaMaxParam;
                }
            }
        });

		// The quest on this object is preferred; otherwise the BaseQuest on the first EateryJob
		// found is used.
		if (GetComponent<BaseQuest> ()) {
			GetComponent<BaseQuest> ().Completed (true);
		} else if (FindObjectOfType<EateryJob> () != null) {
			FindObjectOfType<EateryJob> ().GetComponent<BaseQuest> ().Completed (true);
		}
    }
}
