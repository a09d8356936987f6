/*
 * Binds the attached Button to Click. Each press logs an analytics event, but it spends a kit only
 * when one is carried and health is below full.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseAid : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Click);
	}

    void Click()
    {
        MediatorUnityAnalytics.CustomEvent("char_panel_use_slider");
        // Health is compared against Max_health times 100, so CurrentHealth uses a hundredfold
        // scale.
        if (CharParameters.inst.InventarAids > 0 && CharParameters.inst.clf.CurrentHealth < CharParameters.inst.Max_health * 100)
        {
            CharParameters.inst.InventarAids--;
            CharParameters.inst.clf.RestoreHealth();
        }        
    }

}
