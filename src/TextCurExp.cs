/*
 * When enabled, shows the current XP over the PlayerLevels entry for the next level, with the
 * index capped at 98.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextCurExp : MonoBehaviour {

    void Start () {
        
    }

	//Обновление текстового значения опыта перса
    void OnEnable()
    {
        GetComponent<Text>().text = string.Empty + CharParameters.inst.Expirence + "/" + AchievementsManager.PlayerLevels[Math.Min(AchievementsManager.CurrentLvl + 1, 98)];
    }
}
