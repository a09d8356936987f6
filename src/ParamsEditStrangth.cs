/*
 * Spends and refunds experience points on maximum strength in steps of 0.1, one point per step;
 * buying needs a positive balance, and refunding needs points below TextCurExpPoints.exp_zapas
 * and strength above its value when the panel opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditStrangth : MonoBehaviour
{
	public int count = 1;
	float strength_zapas;

	void Start ()
	{
		this.GetComponent<Button>().onClick.AddListener(Click);
	}

	void OnEnable ()
	{
		strength_zapas = CharParameters.inst.Max_strangth;
	}

	void SetVol ()
	{
		CharParameters.inst.Max_strangth = CharParameters.inst.Max_strangth + count/10f;
		CharParameters.inst.ExpirencePoints = CharParameters.inst.ExpirencePoints - count;
	}

	void Click ()
	{
		if (count == 1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_strength_plus");
			if (CharParameters.inst.ExpirencePoints > 0) {
				SetVol ();
			}
		}

		if (count == -1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_strength_minus");
			int _n = TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints;
			if (_n > 0 && CharParameters.inst.Max_strangth - strength_zapas > 0.05f) {
				SetVol ();
			}
		}
	}

	public void Reset()
	{
		// Whole tenths above 1 come back as points (rounded, as sums of tenths drift) before the stat
		// drops to 1.
		int _n = Mathf.RoundToInt((CharParameters.inst.Max_strangth - 1f)/0.1f);
		CharParameters.inst.Max_strangth = 1;
		CharParameters.inst.ExpirencePoints += _n;
	}
}
