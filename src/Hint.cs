/*
 * Queues on-screen hints and shows one at a time through static state that every Hint shares: the
 * pending list, the hint on screen and its elapsed time. Show adds a hint to the list. Each
 * instance's Update times out the hint on screen and, once the slot is free, takes the first
 * unblocked hint from the list. A hidden hint is blocked for thirty seconds before it can be
 * picked again. While a hint shows, its panel and text take their alpha from a blinking health
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


[RequireComponent(typeof(Text))]
public class Hint : MonoBehaviour {

    [System.Serializable]
    public class EventHint : UnityEngine.Events.UnityEvent<Hint>
    {
    }

    public float delay = 10f;
    public MiniMapMark[] marks;
    public string messageID;

    public EventHint OnShow;
    public EventHint OnHide;

    /// <summary>
    /// How many more times Show may queue this hint; at zero Show does nothing.
    /// </summary>
    protected int countShowing = 1;

    private Text text;
    private static List<Hint> listHints = new List<Hint>();
    private static Hint currentHint = null;
    private static float lastTime;

    public void OnClickBtnHideMessage()
    {
        // Acts only on the hint now on screen; zeroing countShowing stops any later Show from
        // queuing it again.
        if (currentHint == this)
        {
            countShowing = 0;
            Hint.lastTime = 0;
            text.enabled = false;
            OnHide.Invoke(this);
            SetStateMiniMapsMark(false);
            currentHint = null;
            isBlokingShowing = true;
            imagePanel.enabled = false;
        }
    }

    protected void Awake()
    {
        text = GetComponent<Text>();
    }

	// Use this for initialization
	protected void Start () {
        text = GetComponent<Text>();
        // The backing panel is the Image on the parent, switched on and off together with the
        // text.
        imagePanel = transform.parent.GetComponent<Image>();

        LifeIndicator lifeIndicator = FindObjectOfType<LifeIndicator>();
        // Every Hint instance adds its own BarBlinking to the life indicator object and follows
        // its colour changes.
        barBlinking = lifeIndicator.gameObject.AddComponent<BarBlinking>();
        barBlinking.OnChangeColor.AddListener(OnChangeColorBarHealth);
    }

    protected void OnDestroy()
    {
        barBlinking.OnChangeColor.RemoveListener(OnChangeColorBarHealth);
    }

    private void OnChangeColorBarHealth(Color barColor)
    {
        // Alpha is copied only while the panel is on, so a hidden hint keeps its last alpha.
        if (imagePanel.enabled)
        {
            Color color = imagePanel.color;
            color.a = barColor.a;
            imagePanel.color = color;
            Color colorText = text.color;
            colorText.a = barColor.a;
            text.color = colorText;
        }
    }

    private bool isBlokingShowing = false;
    private float blockingTime = 0;

    // Update is called once per frame
    protected void Update () {
        if (isBlokingShowing)
        {
            blockingTime += Time.deltaTime;
            // Unblocks after 30 seconds of summed frame time; while blocked the method returns
            // early, so a blocked hint neither times out nor picks the next one.
            if (blockingTime >= 30)
            {
                blockingTime = 0;
                isBlokingShowing = false;
            }
            return;
        }

        if (currentHint == this)
        {
            // lastTime is static and reset on every show and hide, so it always measures the hint
            // on screen; with delay 10 the hint hides after about ten seconds.
            Hint.lastTime += Time.deltaTime;
			if (Hint.lastTime >= delay) {
				Hint.lastTime = 0;
				text.enabled = false;
				OnHide.Invoke(this);
				SetStateMiniMapsMark(false);
				currentHint = null;
                isBlokingShowing = true;
                imagePanel.enabled = false;
			}
		}
		// Whichever unblocked instance updates first after the slot frees picks the next hint; the
		// removal inside the loop is followed by break, so enumeration stops there.
		if (currentHint == null && listHints.Count > 0) {
			foreach (Hint h in listHints) {
                if (h && !h.isBlokingShowing)
                {
                    currentHint = h;
                    currentHint.QueueShow();
                    listHints.Remove(currentHint);
                    break;
                }
			}
		}
	}

    protected Image imagePanel;

    private void QueueShow()
    {
        imagePanel.enabled = true;
        text.text = XLocalization.Get(messageID);
        text.enabled = true;
        SetStateMiniMapsMark(true);
        OnShow.Invoke(this);
    }

    public void Show()
    {
        // With the default count of 1 only the first call queues the hint, and it appears once the
        // shared slot is free.
        if(countShowing > 0)
        {
            countShowing--;
            listHints.Add(this);
        }
    }

    void SetStateMiniMapsMark(bool state)
    {
        foreach(MiniMapMark mark in marks)
        {
            mark.migaet = state;
        }
    }

    private BarBlinking barBlinking;
}
