/*
 * Queues the shared hint once the player's stamina falls to 30 percent of its maximum, read from
 * the ThirdPersonCharacter on the object tagged Player. A flag set by quest start and completion
 * events suspends this check while the hint can still be queued.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class HintStamina : Hint
{
    private void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    private void Start()
    {
        OnShow.AddListener(OnHintStartShow);
        OnHide.AddListener(OnHintHide);
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;
        base.Start();
    }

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

    private bool someQuestActive = false;
    private bool stateShowing = false;
    private const string tagPlayer = "Player";
    private GameObject goPlayer;
    private ThirdPersonCharacter thirdPersonCharacter;

    // Update is called once per frame
    private void Update()
    {
        // During a quest only the base queue and timeout logic run.
        if (someQuestActive && countShowing > 0)
        {
            base.Update();
            return;
        }

        // Repeats the tag lookup each frame until a player is found, and again after the cached
        // one is destroyed.
        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
            if(goPlayer)
            {
                thirdPersonCharacter = goPlayer.GetComponent<ThirdPersonCharacter>();
            }
            else
            {
                thirdPersonCharacter = null;
            }
        }

        if(thirdPersonCharacter)
        {
            // Example: staminaMaxParam 50 gives 0.5 per percent, so the hint is requested at
            // stamina 15 or below.
            float countOnePercent = thirdPersonCharacter.staminaMaxParam / 100;
            if (!stateShowing && thirdPersonCharacter.staminaParam <= countOnePercent * 30 )
            {
                // Makes Show run once per low-stamina spell; the hide callback clears it.
                stateShowing = true;
                Show();
            }
        }
        base.Update();
    }

    public float speedBlinking;

    public void OnHintStartShow(Hint Hint)
    {
    }

    public void OnHintHide(Hint Hint)
    {
        stateShowing = false;
        imagePanel.enabled = false;
    }
}
