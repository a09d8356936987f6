/*
 * Offers quests one at a time from an ordered list, then random picks once that list runs out,
 * each after a per-quest delay. Progress is the "CurQuest" index saved in PlayerPrefs. Update
 * waits out the delay, then PreperQuest copies the chosen quest into the static fields and raises
 * OnQuestAvaibaile. AcceptQuest spawns a copy and raises OnQuestStarted. QuestCompletedInter
 * receives the outcome, reports it, advances the index on success and restarts the delay.
 */
using System;
using UnityEngine;

public class GTAQuestSystem : MonoBehaviour
{
	/// <summary>
	/// While a quest is held, Update refreshes these mirrors every frame, so readers see the live
	/// timer and enemy count.
	/// </summary>
	public static float curQuestTime;
	public static int curQuestEnemies;
	public static string curQuestName = String.Empty;
	public static string curQuestDescr = String.Empty;
	public static string curQuestEndingText = String.Empty;
    public static int curGoldAd;
    public static int curXPAd;
    public static Sprite curQuestIcon;
    public static bool acceptfirstQuest;
    public static int TimeOpenScene;
    public static event Action OnQuestAvaibaile;
    public static event Action OnQuestStarted;
    public static event Action<bool> OnQuestCompleted;

    public BaseQuest[] quests;
    public BaseQuest[] randomQuests;

    /// <summary>
    /// Seconds from questTimeStamp to the next offer. Start and each outcome replace it with the
    /// next quest's StartDelayTime.
    /// </summary>
    private float _questInterval = 12f;
    private BaseQuest curQuest;

    private static float questTimeStamp;
    private static bool questIsReady;
    public static GTAQuestSystem inst;

    private DateTime timeQuest;
    // The attempt at the current quest: each failure raises it, and a success sets it back to 1.
    private int countAttemt = 1;

    /// <summary>
    /// Must follow an offer: it clones curQuest, so calling it before PreperQuest has set one fails
    /// on a null reference.
    /// </summary>
    public static void AcceptQuest()
	{
		inst.AcceptIter();
	}

    public static void DeclineQuest()
    {
    }

    public BaseQuest CurrentQuest
    {
        get { return curQuest; }
    }

    public static int GetCurrentNumberQuest()
    {
        return PlayerPrefs.GetInt("CurQuest", 0);
    }

	private void Start() 
	{
        inst = this;

        questTimeStamp = Time.time;
        questIsReady = false;
        _questInterval = GetQuestDeleyTime(PlayerPrefs.GetInt("CurQuest"));

        TimeOpenScene = (int)Time.unscaledTime;
	}

    /// <summary>
    /// An index past the ordered list draws a random quest only for its delay, separate from the
    /// draw PreperQuest makes. A null quest gives no delay.
    /// </summary>
    private float GetQuestDeleyTime(int index)
    {
        if (index > quests.Length - 1 || index < 0)
        {
            if (randomQuests != null)
            {
                BaseQuest randomQuest = randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)];
                if (randomQuest)
                {
                    return randomQuest.StartDelayTime;
                }
                return 0f; 
            }
            return 0f;
        }

        BaseQuest bq = quests[index];
        if (bq)
        {
            return bq.StartDelayTime;
        }
        return 0f;
    }

	/// <summary>
	/// Holding any quest stops the countdown. Otherwise the offer is prepared once the interval
	/// passes, and questIsReady blocks a repeat.
	/// </summary>
	private void Update()
	{
        if (curQuest)
        {
            curQuestTime = curQuest.time;
            curQuestEnemies = curQuest.enames;
			return;
        }
        if (questIsReady == false && Time.time > questTimeStamp + _questInterval)
        {
            PreperQuest();
        }
    }

    /// <summary>
    /// Example: stamp 100, interval 12 and time 105 give 7 seconds; the result goes negative once
    /// the offer is due.
    /// </summary>
    public double GetTimeOut()
    {
        return questTimeStamp + _questInterval - Time.time;
    }

	private void AcceptIter()
    {
        // curQuest held the list's prefab; from here it refers to the spawned copy.
        curQuest = Instantiate(curQuest.transform, Vector3.zero, Quaternion.identity).GetComponent<BaseQuest>();

        // Reported numbers are one-based: saved index 2 with type X gives quest_3_X.
        string descr = String.Format("quest_{0}_{1}", PlayerPrefs.GetInt("CurQuest", 0) + 1, curQuest.questType);
        MediatorUnityAnalytics.QuestAccept(descr);

        MediatorUnityAnalytics.AcceptQuest(PlayerPrefs.GetInt("CurQuest", 0) + 1);
        timeQuest = DateTime.Now;
        AdsController.StartQuest(GetProgerss());
        if (OnQuestStarted != null)
        {
            OnQuestStarted();
        }
    }

    public int GetProgerss()
    {
        return PlayerPrefs.GetInt("CurQuest");
    }

    public void QuestCompletedInter(bool result)
    {
        AdsController.StopQuest(GetProgerss());

        // Built before the index moves, so it names the quest just played.
        string descr = String.Format("quest_{0}_{1}", PlayerPrefs.GetInt("CurQuest", 0) + 1, curQuest.questType);
        if (result)
        {
            // Only success advances the saved index, so after a failure the same quest is offered
            // again.
            PlayerPrefs.SetInt("CurQuest", PlayerPrefs.GetInt("CurQuest") + 1);
            AchievementsManager.AddProgress("quests", 1);

            var completeQuestTime = (int)Math.Max((DateTime.Now - timeQuest).TotalSeconds, 0);
            MediatorUnityAnalytics.QuestComplete(descr);
            // The index has moved on, so it is now the one-based number of the quest just played.
            MediatorUnityAnalytics.CompleteQuest(PlayerPrefs.GetInt("CurQuest", 0), completeQuestTime, countAttemt);
            countAttemt = 1;
        }
        else
        {
            MediatorUnityAnalytics.QuestFailed(descr);
            var waitQuestTime = (int) Math.Max((DateTime.Now - timeQuest).TotalSeconds, 0);

            countAttemt++;
            MediatorUnityAnalytics.FailedQuest(PlayerPrefs.GetInt("CurQuest", 0) + 1, waitQuestTime);
        }
        // Recomputed from the updated index, with the clock restarted and questIsReady cleared so
        // Update can prepare the next offer.
        _questInterval = GetQuestDeleyTime(PlayerPrefs.GetInt("CurQuest"));
        questTimeStamp = Time.time;
        questIsReady = false;
        if (OnQuestCompleted != null)
        {
            OnQuestCompleted(result);
        }
    }

    private void PreperQuest()
	{
        questTimeStamp = Time.time;
	    int index = PlayerPrefs.GetInt("CurQuest");

        // Random quests are used only past the end of the ordered list. With no random list, such
        // an index fails the guard below and nothing is offered.
        if (index > quests.Length - 1 && randomQuests != null)
	    {
            curQuest = randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)];
            curQuestName = curQuest.name;
            curQuestDescr = curQuest.descr;
            curQuestEndingText = curQuest.ending_text;
            curQuestTime = curQuest.time;
            curQuestEnemies = curQuest.enames;
            curQuestIcon = curQuest.icon;
            curGoldAd = curQuest.gold;
            curXPAd = curQuest.xp;
            questIsReady = true;

            if (OnQuestAvaibaile != null)
            {
                OnQuestAvaibaile();
            }
	        return;
	    }

        if (quests == null || index < 0 || index > quests.Length - 1 || quests[index] == null)
        {
			return;
		}

        curQuest = quests[index];
		curQuestName = quests[index].name;
		curQuestDescr = quests[index].descr;
		curQuestEndingText = quests[index].ending_text;
		curQuestTime = quests[index].time;
		curQuestEnemies = quests[index].enames;
		curQuestIcon = quests[index].icon;
		curGoldAd = quests[index].gold;
		curXPAd = quests[index].xp;
        questIsReady = true;

        if (OnQuestAvaibaile != null)
        {
            OnQuestAvaibaile();
        }
	}
}
