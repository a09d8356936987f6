/*
 * Fills the image with progress between the current and next level thresholds, capped at indexes 97
 * and 98 (full from level 98 on); example: thresholds 100 and 200 with 150 experience give 0.5.
 */
using UnityEngine;

public class ImageCurExp : MonoBehaviour {

	void Start () {
	
	}
    void OnEnable()
    {
        int expOnCurLvl = AchievementsManager.PlayerLevels[System.Math.Min(AchievementsManager.CurrentLvl + 1, 98)];
        int expOnPrevLvl = AchievementsManager.PlayerLevels[System.Math.Min(AchievementsManager.CurrentLvl, 97)];

        GetComponent<UnityEngine.UI.Image>().fillAmount = 1f * (CharParameters.inst.Expirence - expOnPrevLvl) / (expOnCurLvl - expOnPrevLvl);
    }
}
