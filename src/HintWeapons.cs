/*
 * Queues the shared hint when a character dies whose AIChar was targeting the player, using the
 * NPC death event. It also puts a BarBlinking on the stamina indicator object. The component
 * removes itself once its hint is hidden, so this hint can appear at most once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintWeapons : Hint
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
        StaminaIndicator staminaIndicator = FindObjectOfType<StaminaIndicator>();
        staminaIndicator.gameObject.AddComponent<BarBlinking>();

        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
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
    /// <summary>
    /// Событие.
    /// </summary>
    /// <param name="charLife">CharLife это любой игрок или нпс.</param>
    private void OnNPCDied(CharLife charLife)
    {
        AIChar aiChar = charLife.GetComponent<AIChar>();
        // Only deaths of AI characters aimed at the cached player count (none before it is found);
        // stateShowing blocks repeat requests while the hint is pending or on screen.
        if(aiChar && goPlayer && aiChar.target_for_attake == goPlayer.transform && !stateShowing)
        {
            stateShowing = true;
            Show();
        }
    }


    private void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);

        if (NPCEventMaster.Instance)
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
        base.OnDestroy();
    }

    private const string tagPlayer = "Player";
    private bool stateShowing = false;

    private GameObject goPlayer;

    // Update is called once per frame
    private void Update()
    {
        // During a quest the player lookup is skipped, but the shared queue still advances.
        if (someQuestActive)
        {
            base.Update();
            return;
        }

        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
        }
        base.Update();
    }

    public float speedBlinking;

    public void OnHintStartShow(Hint Hint)
    {
    }

    public void OnHintHide(Hint Hint)
    {
        // Removes this component, so no further deaths can queue the hint.
        Destroy(this);
        stateShowing = false;
    }
}
