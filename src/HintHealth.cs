/*
 * Queues the shared hint once the player's health falls to 30 percent of its maximum, finding the
 * player by tag. Quest start and completion events set and clear a flag that suspends this check
 * while the hint can still be queued.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// На экране здоровья при малом значении здровья появляется подсказка.
/// </summary>
public class HintHealth : Hint
{ 
    private void Awake()
    {
        base.Awake();
    }

	// Use this for initialization
	private void Start ()
    {
        OnShow.AddListener(OnHintStartShow);
        OnHide.AddListener(OnHintHide);

        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;
        base.Start();
    }

    private bool someQuestActive = false;

    private void OnQuestStarted()
    {
        someQuestActive = true;
    }

    private void OnQuestCompleted(bool success)
    {
        someQuestActive = false;
    }

    private void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
        base.OnDestroy();
    }

    private const string tagPlayer = "Player";
    private GameObject goPlayer;
    private CharLife mainPlayerCharLife;
    private bool stateShowing = false;

    // Update is called once per frame
    private void Update ()
    {
        // During a quest only the shared queue logic runs; once countShowing is zero the check
        // below is harmless, because Show no longer queues.
        if (someQuestActive && countShowing > 0)
        {
            base.Update();
            return;
        }

        // The lookup repeats each frame until a tagged player exists, and again after the cached
        // object is destroyed.
        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
            if (goPlayer)
            {
                mainPlayerCharLife = goPlayer.GetComponent<CharLife>();
            }
            else
            {
                mainPlayerCharLife = null;
            }
        }

        if (mainPlayerCharLife)
        {
            // Example: MaxHealth 200 gives 2 per percent, so the hint is requested at health 60 or
            // less.
            float countOnePercent = mainPlayerCharLife.MaxHealth / 100;
            if (!stateShowing && mainPlayerCharLife.CurrentHealth <= countOnePercent * 30)
            {
                // Keeps Show from being called every frame while health stays low; OnHintHide
                // clears it.
                stateShowing = true;
                Show();
            }
        }
        base.Update();
    }

    public void OnHintStartShow(Hint Hint)
    {
    }

    public void OnHintHide(Hint Hint)
    {
        stateShowing = false;
        imagePanel.enabled = false;
    }
}
