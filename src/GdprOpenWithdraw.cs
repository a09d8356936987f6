/*
 * On click, finds the privacy panel controller in the scene and shows its withdraw panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GdprOpenWithdraw : MonoBehaviour {
    Button currentButton;
	
	void Start () {
        this.GetComponent<Button>().onClick.AddListener(() => {

            GameObject.FindObjectOfType<ControllerPrivacyPolicyPanels>().ShowWithdrawPanel();

        });
	
	}

}
