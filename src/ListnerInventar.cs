/*
 * Records the player's five weapon inventory counts at start and grants 100 gold. It completes the
 * scene's first BaseQuest as soon as any of those counts differs from its recorded value.
 */
using UnityEngine;

public class ListnerInventar : MonoBehaviour
{
	int ak;
	int pist;
	int knife;
	int rpg;
	int shotg;

	void Start ()
	{
		ak = CharParameters.inst.InventarAk47;
		pist = CharParameters.inst.InventarDEgal;
		knife = CharParameters.inst.InventarKnife;
		rpg = CharParameters.inst.InventarRPG;
		shotg = CharParameters.inst.InventarShotgun;
		AchievementsManager.AddGold(100);
	}

	void Update ()
	{
		// Any change counts here, a loss as well as a gain.
		if (ak != CharParameters.inst.InventarAk47 ||
		    pist != CharParameters.inst.InventarDEgal ||
		    knife != CharParameters.inst.InventarKnife ||
		    rpg != CharParameters.inst.InventarRPG ||
		    shotg != CharParameters.inst.InventarShotgun)
		{
			FindObjectOfType<BaseQuest>().Completed(true);
		}
	}
}
