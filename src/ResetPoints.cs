/*
 * A reset button asks for confirmation through a dialog; on confirm, with at least 1000 money, it
 * charges that sum and has each stat editor refund its points, otherwise it shows a localized
 * no-money notice.
 */
using UnityEngine;

public class ResetPoints : MonoBehaviour
{
	private ShowPanel _showPanel;
	private DialogWindow _dialogNotification;

	public string messageResetPoints = "idResetPoints";
	public string messageNoMoney = "idNoMoney";

	void Update()
	{
		// This runs every frame, so game time stays frozen for as long as this component is
		// enabled.
		Time.timeScale = 0f;
	}

	public void OnClickBtnResetPoints()
	{
		MediatorUnityAnalytics.CustomEvent("char_panel_reset_points");
		
		_dialogNotification = DialogWindow.Show(XLocalization.Get(messageResetPoints),
			() => {
				int _money = CharParameters.inst.Money;
				if(_money < 1000)
				{
					UINotification.ShowNotification(null, XLocalization.Get(messageNoMoney), 5f, false, null, UINotificationParameters.TopSmall);
				} else {
					ResetAllPoints();
				}
				Destroy (_dialogNotification);
			},
			() => { Destroy (_dialogNotification);}
		);
	}

	void ResetAllPoints()
	{
		CharParameters.inst.Money -= 1000;
		FindObjectOfType<ParamsEditStrangth>().Reset();
		FindObjectOfType<ParamsEditSpeed>().Reset();
		FindObjectOfType<ParamsEditStamina>().Reset();
		FindObjectOfType<ParamsEditHealth>().Reset();
	}
}
