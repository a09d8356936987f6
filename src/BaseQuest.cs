/*
 * Holds a quest's texts, gold and xp reward, icon, type and optional ending comic, and ends the
 * quest either by timeout or through Completed. Update counts time down only if it started above
 * zero. Once time drops below zero, Update reports a failure to GTAQuestSystem and destroys the
 * quest object. Completed reports the result, and on success it pays gold and xp and places the
 * ending comic on the user panel.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class BaseQuest : MonoBehaviour
{
    public string name = "test";


    public string descr = "test";


    public string ending_text = "test";


    public int enames = 0;

    public int gold;

    public int xp;


    public float time = 100;

    public Sprite icon;

    public enum QuestType
    {
        none,
        complex,
        custom,
        taxi,
        kill_man,
        buy_item,
        racing,
        save_from_fire,
        goto_eatery,
        goto_cinema,
        hold_position,
        find_item,
        stop_car,
        steal_car,
        escape,
        burn,
        goto_point
    }

    public QuestType questType;

    [SerializeField]
    private float _startDelayTime = 5;

    public float StartDelayTime => _startDelayTime;

   public Transform endingComix;

    /// <summary>
    /// Copy of the starting time. A starting time of 0 or less turns off the countdown for the
    /// quest's whole life.
    /// </summary>
    float startTime;

    public int TimeStartQuest;

    void Start ()
    {
        startTime = time;
        // Whole seconds of unscaled time, so time spent paused still counts. For example, a start
        // at 12.7 gives 12, and a completion at 80.2 logs 80 - 12 = 68.
        TimeStartQuest = (int)Time.unscaledTime;
    }

    void Update ()
    {
        if (startTime > 0)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                // A timeout is reported as a failure, so no reward is paid.
                GTAQuestSystem.inst.QuestCompletedInter(false);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Конец квеста 
    /// </summary>
    /// <param name="success">True - награда ; false - нет награды </param>
    public void Completed(bool success)
    {
        // The duration is logged only when GetCurrentNumberQuest returns 0.
        if (GTAQuestSystem.GetCurrentNumberQuest() == 0)
        {
            MediatorUnityAnalytics.TimeCompletionOfTheFirstQuest((int)Time.unscaledTime - TimeStartQuest);
        }
        GTAQuestSystem.inst.QuestCompletedInter(success);
        // Destroy takes effect at the end of the frame, so the reward code below still runs.
        Destroy(gameObject);

        if (success)
        {
            AchievementsManager.AddGold(gold);
            if (xp > 0)
            {
                AchievementsManager.AddXP(xp);
            }
            if (endingComix)
            {
                Transform comix = Instantiate(endingComix);
                comix.SetParent(GameMenu.Instance.userPanel.transform);
                // SetParent keeps world scale by default, so scale is reset. The zero offsets
                // below then stretch the comic to fill the panel.
                comix.GetComponent<RectTransform>().localScale = Vector3.one;
                comix.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                comix.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }
        }
    }

    void Work()
    {

    }
}
