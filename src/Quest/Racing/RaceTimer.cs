/*
 * Counts the race time limit down in whole seconds after the start event, shows it as minutes and
 * seconds, and reports a loss through RaceGame at zero. The end event stops the count, so the loss
 * is reported only once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quest.Racing
{
    public class RaceTimer : MonoBehaviour
    {
        public float timeInSeconds = 100;
        public Text text;

        private float currentTime;
        private float lastTime;
        private string stringTime;
        private bool isActiveTimer;

        private void OnEnable()
        {
            RaceGame.instance.OnStartRace.AddListener(OnStartRacing);
            RaceGame.instance.OnEndRace.AddListener(OnStopRacing);
        }

        private void OnDisable()
        {
            RaceGame.instance.OnStartRace.RemoveListener(OnStartRacing);
            RaceGame.instance.OnEndRace.RemoveListener(OnStopRacing);
        }

        void Awake()
        {
            text = GetComponent<Text>();
        }

        // Use this for initialization
        void Start()
        {
            // Example: 100 seconds shows as 1:40.
            int minutes = (int)(timeInSeconds / 60);
            float seconds = timeInSeconds - minutes * 60;

            text.text = string.Format("{0}:{1}", minutes, seconds);
        }

        // Update is called once per frame
        void Update()
        {
            if (isActiveTimer)
            {
                lastTime += Time.deltaTime;
                if (lastTime >= 1)
                {
                    // Resetting to zero, rather than subtracting, drops the part of a second past
                    // the tick, so each tick takes at least a full second.
                    lastTime = 0;
                    timeInSeconds -= 1;
                    int minutes = (int)(timeInSeconds / 60);
                    float seconds = timeInSeconds - minutes * 60;

                    // Example: 99 seconds left gives 1 minute and 39 seconds, shown as "01:39".
                    text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
                    if (timeInSeconds <= 0)
                    {
                        // GameOver invokes the end event, and this component's listener then stops
                        // the timer.
                        RaceGame.instance.GameOver();
                    }
                }
            }
        }

        public void OnStartRacing()
        {
            text.enabled = true;
            isActiveTimer = true;
        }

        public void OnStopRacing(bool state)
        {
            isActiveTimer = false;
        }
    }
}
