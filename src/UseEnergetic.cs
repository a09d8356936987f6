/*
 * Binds the attached Button to Click. Each press logs the same event as the aid button, but it
 * spends a drink only when one is carried and stamina is below full.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseEnergetic : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Click);
	}

    void Click()
    {
        MediatorUnityAnalytics.CustomEvent("char_panel_use_slider");

        // Stamina is compared with Max_stamina unscaled, unlike health.
        if(CharParameters.inst.InventarEnergetics > 0 && CharParameters.inst.tpc.staminaParam < CharParameters.inst.Max_stamina)
        {
            CharParameters.inst.InventarEnergetics--;
            // The drink fills stamina straight to the maximum rather than adding a fixed amount.
            CharParameters.inst.tpc.staminaParam = CharParameters.inst.Max_stamina;
        }
    }
}
