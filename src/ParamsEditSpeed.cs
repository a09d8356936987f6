/*
 * The same trade as the other stat editors, but for maximum speed: a count of 1 spends a point for
 * +0.1, a count of -1 gives it back, and Reset returns them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditSpeed : MonoBehaviour
{
	public int count = 1;
	float speed_zapas;

	void Start ()
	{
		this.GetComponent<Button>().onClick.AddListener(Click);
	}

	void OnEnable ()
	{
		speed_zapas = CharParameters.inst.Max_speed;
	}

	void SetVol ()
	{
		CharParameters.inst.Max_speed = CharParameters.inst.Max_speed + count/10f;
		CharParameters.inst.ExpirencePoints = CharParameters.inst.ExpirencePoints - count;
	}

	void Click ()
	{
		if (count == 1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_speed_plus");
			if (CharParameters.inst.ExpirencePoints > 0) {
				SetVol ();
			}
		}

		if (count == -1) {
			MediatorUnityAnalytics.CustomEvent("char_panel_speed_minus");
			// A refund is allowed only while points are below TextCurExpPoints.exp_zapas and speed
			// is above its value when the panel opened, so taking a point back can never raise
			// them past it nor take a point spent on another stat.
			int _n = TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints;
			if (_n > 0 && CharParameters.inst.Max_speed - speed_zapas > 0.05f) {
				SetVol ();
			}
		}
	}

	public void Reset()
	{
		int _n = Mathf.RoundToInt((CharParameters.inst.Max_speed - 1f)/0.1f);
		CharParameters.inst.Max_speed = 1;
		CharParameters.inst.ExpirencePoints += _n;
	}
}
