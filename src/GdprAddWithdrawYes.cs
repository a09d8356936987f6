/*
 * On click, clears the stored consent and tells the scene's panel controller to show loading and
 * reload BeforeMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GdprAddWithdrawYes : MonoBehaviour {

    void Start () {
        GetComponent<Button>().onClick.AddListener(() => {

            ControllerGpdrData.IsAccept = false;
            GameObject.FindObjectOfType<ControllerPrivacyPolicyPanels>().ShowLoadingPanel();
        });
	
	}

}
