/*
 * A popup offers a rewarded video in exchange for restoring the player's health and/or stamina.
 * Setup shows the localized question and pauses the game. Yes starts the video, with a callback
 * that applies the chosen restores. Both buttons unpause and destroy the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICinimaMessage : MonoBehaviour
{
    public UnityEvent OnViewCinima;

    public bool restoreHealth = false;
    public bool restoreStamina = false;

    public Text questionText;
 
    public void Setup (string key)
    {
        MediatorUnityAnalytics.OfferRewardedVideo ();

        questionText.text = XLocalization.Get(key);

        // The pause stays on until OnClickYes or OnClickExit clears it, so one of them must be
        // reached.
        AppInfo.Instance.Pause = true;
    }

    public void OnClickYes ()
    {
        MediatorUnityAnalytics.ShowRewardedVideo ();

        AdvertisingController.AddRewardVideo();
        AdsController.ShowRewarded ();

        AdsManager.Instance. ShowRewardedVideo(delegate() {
            // The reward applies only when the player's object has both components; otherwise the
            // callback does nothing.
            if (CharParameters.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>() && CharParameters.inst.GetComponent<CharLife>())
            {
                CharLife charlife = CharParameters.inst.GetComponent<CharLife>();
                UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter charmove = CharParameters.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();

                if (restoreHealth)
                {
                    charlife.RestoreHealth();
                }

                if (restoreStamina)
                {
                    charmove.staminaParam = charmove.staminaMaxParam;
                }
            }
        });
        
        // These steps run right after the video request, without waiting for the reward callback.
        OnViewCinima.Invoke ();
        AppInfo.Instance.Pause = false;
        Destroy (gameObject);
    }

    public void OnClickExit ()
    {
        AppInfo.Instance.Pause = false;
        Destroy (gameObject);
    }
}
