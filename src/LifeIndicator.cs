/*
 * Every 0.1 s, shows the health of the active third-person character as the image fill amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class LifeIndicator : MonoBehaviour
{

    UnityEngine.UI.Image img;
    CharLife cl;
    private void Awake()
    {
        img = GetComponent<UnityEngine.UI.Image>();
        InvokeRepeating("Work", 0, 0.1f);
    }

    void Work()
    {
        if (cl != null)
        {
            // Health is scaled by Max_health times 100; for example, with Max_health 1 a
            // CurrentHealth of 50 fills half the bar.
            img.fillAmount = cl.CurrentHealth / (CharParameters.inst.Max_health*100);
        }
        else
        {
            // Keeps searching until a character is found; if several are enabled, the last one
            // checked is used.
            foreach(ThirdPersonUserControl t in FindObjectsOfType<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>())
            {
                if(t != null && t.enabled)
                {
                    cl = t.GetComponent<CharLife>();
                }
            }
        }
    }

}
