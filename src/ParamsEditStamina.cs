/*
 * Buttons with a count of 1 or -1 spend or refund one experience point for a tenth of maximum
 * stamina on CharParameters.inst; Reset, called by ResetPoints, undoes every purchase at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditStamina : MonoBehaviour
{
	public int count = 1;
	float stamina_zapas;

	void Start ()
	{
		this.GetComponent<Button>().onClick.AddListener(Click);
	}

	void OnEnable ()
	{
		stamina_zapas = CharParameters.inst.Max_stamina;
	}

	void SetVol ()
	{
		// count doubles as the sign: with -1 this subtracts 0.1 from stamina and adds one point
		// back.
		CharParameters.inst.Max_stamina = CharParameters.inst.Max_stamina + count/10f;
		CharParameters.inst.ExpirencePoints = CharParameters.inst.ExpirencePoints - count;
	}

	void Click ()
	{
		if (count == 1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_stamina_plus");
			if (CharParameters.inst.ExpirencePoints > 0) {
				SetVol ();
			}
		}

		if (count == -1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_stamina_minus");
			int _n = TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints;
			if (_n > 0 && CharParameters.inst.Max_stamina - stamina_zapas > 0.05f) {
				SetVol ();
			}
		}
	}

	public void Reset()
	{
		int _n = Mathf.RoundToInt((CharParameters.inst.Max_stamina - 1f)/0.1f);
		CharParameters.inst.Max_stamina = 1;
		CharParameters.inst.ExpirencePoints += _n;
	}
}
