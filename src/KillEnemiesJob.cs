/*
 * Spawns a quest's hostile characters around this object and sets them on the player once the
 * player comes near. It completes the parent BaseQuest when all of them are gone. Start finds the
 * quest and the player, then spawns. Update then checks once per second and writes the remaining
 * count into the quest's enames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KillEnemiesJob : MonoBehaviour
{
	public List<EnemyItem> enemies;
	public bool ifKillAllFinish = true;

	Transform[] enems;
	int deadReported;
	Transform player;
	BaseQuest bq;
	public bool init = false;
    public static KillEnemiesJob Instance = null;

	void Start ()
	{
		bq = GetComponentInParent<BaseQuest>();
		player = CharParameters.inst.transform;
	    Instance = this;

		SpawnBots();

		IndicateObjOnMap io = GetComponent<IndicateObjOnMap>();
		// The map marker moves to the spawned enemies, which each get their own.
		if(io) Destroy(GetComponent<IndicateObjOnMap>());
	}

	private float tStamp;
	private float intrv = 1.0f;
	/// <summary>
	/// Flattens all items into one array: counts 2 and 3 fill slots 0–1 and 2–4. Each enemy appears
	/// within 5 units on x and z and walks to another such point.
	/// </summary>
	private void SpawnBots()
	{
        int totalCount = 0;
		foreach(EnemyItem item in enemies)
		{
			totalCount += item.count;
		}

	    enems = new Transform[totalCount];
		int ind = 0;
		foreach(EnemyItem item in enemies)
		{
			int count = item.count;
            if (item.isRandom)
            {
                for (int i = ind; i < ind + count; i++)
                {
                    enems[i] = Instantiate(NpcAsset.Instance.GetRandomNpc(item.npcType), transform.position + Vector3.forward * UnityEngine.Random.Range(-5f, 5f) + Vector3.right * UnityEngine.Random.Range(-5f, 5f), default(Quaternion));
                    enems[i].GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * UnityEngine.Random.Range(-5f, 5f) + Vector3.right * UnityEngine.Random.Range(-5f, 5f));
                    enems[i].gameObject.AddComponent<IndicateObjOnMap>();
                    enems[i].gameObject.AddComponent<kill_man>();
                }
                ind += count;
            }
            else
            {
                for (int i = ind; i < ind + count; i++)
                {
                    enems[i] = Instantiate(NpcAsset.Instance.GetExactNpc(item.keyName), transform.position + Vector3.forward * UnityEngine.Random.Range(-5f, 5f) + Vector3.right * UnityEngine.Random.Range(-5f, 5f), default(Quaternion));
                    enems[i].GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * UnityEngine.Random.Range(-5f, 5f) + Vector3.right * UnityEngine.Random.Range(-5f, 5f));
                    enems[i].gameObject.AddComponent<IndicateObjOnMap>();
                    enems[i].gameObject.AddComponent<kill_man>();
                }
                ind += count;
            }
		}
	}

	void Update ()
	{
		// One pass per second. tStamp starts at 0, so the first pass waits for one second of game
		// time.
		if(Time.time < tStamp + intrv) return;

		tStamp = Time.time;

		// Within 20 units, the enemies are sent to attack, once only.
		if(!init && Vector3.Distance(player.position, transform.position) < 20)
		{
            MediatorUnityAnalytics.ActiveBotQuestKillMan();

            for (int i = 0; i < enems.Length; i++)
			{
				if(enems[i] && enems[i].GetComponent<AICharacter>())
				{
					enems[i].GetComponent<AICharacter>().Attack(player);
				}
			}

			init = true;
		}

		// Recounted from the total on every pass. A slot is dead when destroyed or when it has
		// lost its AICharacter; the dead only grow in number, so the ads call runs for those beyond
		// the ones reported on earlier passes.
		bq.enames = enems.Length;

		for (int i = 0; i < enems.Length; i++)
		{
			if(enems[i] == null)
			{
				bq.enames--;
                if (enems.Length - bq.enames > deadReported) AdsController.AddDeadCriminalsQuest();
            }
			else if(enems[i].GetComponent<AICharacter>() == null)
			{
				bq.enames--;
                if (enems.Length - bq.enames > deadReported) AdsController.AddDeadCriminalsQuest();
            }
		}
		deadReported = enems.Length - bq.enames;

		// With ifKillAllFinish off, the count is kept but the quest is never completed here.
		if(!ifKillAllFinish) return;

	    if (bq.enames <= 0)
	    {
	        bq.Completed(true);
	    }
		
	}

    private void OnDestroy()
    {
        for (int i = 0; i < enems.Length; i++)
        {
            if (enems[i] != null)
            {
                // Survivors are removed 30 seconds after the job ends.
                Destroy(enems[i].gameObject, 30f);
            }
        }
    }
}
