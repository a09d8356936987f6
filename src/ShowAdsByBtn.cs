/*
 * A button press requests a rewarded ad; the success callback passed to the ad manager adds 1000
 * money and hides the button's parent object.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowAdsByBtn : MonoBehaviour
{
    void Start ()
    {
        this.GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click ()
    {
        AdsController.ShowRewarded();

        AdsManager.Instance.ShowRewardedVideo(ADHandleReplaySuccess);
    }

    void ADHandleReplaySuccess ()
    {
        CharParameters.inst.Money += 1000;
        this.transform.parent.gameObject.SetActive(false);
    }

    void Update () {
    	
    }
}
