/*
 * Plus or minus buttons, set by count, trade one experience point for a tenth of maximum health
 * and back, on the shared CharParameters.inst; clicks are logged even when nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditHealth : MonoBehaviour
{
	public int count = 1;
	float health_zapas;

	void Start ()
	{
		this.GetComponent<Button>().onClick.AddListener(Click);
	}

	void OnEnable ()
	{
		health_zapas = CharParameters.inst.Max_health;
	}

	void SetVol ()
	{
		CharParameters.inst.Max_health = CharParameters.inst.Max_health + count/10f;
		CharParameters.inst.ExpirencePoints = CharParameters.inst.ExpirencePoints - count;
	}

	void Click ()
	{
		if (count == 1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_health_plus");
			if (CharParameters.inst.ExpirencePoints > 0) {
				SetVol ();
			}
		}

		if (count == -1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_health_minus");
			int _n = TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints;
			if (_n > 0 && CharParameters.inst.Max_health - health_zapas > 0.05f) {
				SetVol ();
			}
		}
	}

	public void Reset()
	{
		// Each tenth above 1 is turned back into one whole point (rounded, as sums of tenths drift), so a stat
		// of 1 returns nothing.
		int _n = Mathf.RoundToInt((CharParameters.inst.Max_health - 1f)/0.1f);
		CharParameters.inst.Max_health = 1;
		CharParameters.inst.ExpirencePoints += _n;
	}
}
