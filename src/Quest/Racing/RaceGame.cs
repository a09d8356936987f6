/*
 * Runs a street race. It listens to every checkpoint trigger, advances the player's checkpoints,
 * brakes opponents at the finish, and decides a win or loss when the player gets there. Other race
 * parts reach it through the static instance and react to its start and end events. StartRacing
 * turns on a position display that is recomputed at a set interval. Winner and GameOver invoke the
 * end event and complete the quest component on the same object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Quest.Racing
{
    public class RaceGame : MonoBehaviour
    {
        [System.Serializable]
        public class RaceEvents : UnityEvent<bool>
        { };
        
        public GameObject goCheckPoints;
        public RaceEvents OnEndRace = new RaceEvents();
        public UnityEvent OnStartRace;
        public AudioSource audioSource;
        public AudioClip speedUp;
        public GameObject[] carsInRace;

        /// <summary>
        /// When false, reaching the finish first reports nothing, but a loss is still reported.
        /// </summary>
        public bool needToFinish = true;

        [SerializeField] private float _positionTextUpdateFrequency = 1f;

        [SerializeField] private Text _positionText = null;

        public static RaceGame instance;

        private float _nextUpdate = 0;
        private bool started;

        private GameObject carFirst;

        void Awake()
        {
            // The last RaceGame to wake becomes the shared instance that the cars, the timer and
            // the start trigger subscribe to.
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            GetCheckPoint.OnEvenetTriggerEnter.AddListener(OnEventTriggerEnter);
        }

        private void OnDestroy()
        {
            // The checkpoint event is static: a finished race must not keep answering the next one's checkpoints.
            GetCheckPoint.OnEvenetTriggerEnter.RemoveListener(OnEventTriggerEnter);
        }

        private void Update()
        {
            if (started)
            {
                _positionText.gameObject.SetActive(true);
                // With a frequency of 1, positions are recomputed at most once per second.
                if (_nextUpdate < Time.time)
                {
                    UpdatePositions();
                    _nextUpdate = Time.time + _positionTextUpdateFrequency;
                }
            }
            else _positionText.gameObject.SetActive(false);
        }

        private void UpdatePositions()
        {
            Transform currentTargetWayPoint = null;
            // Only the player's trigger enables and disables checkpoints before the finish, which is
            // open from the start and last, so the first enabled collider is the player's current target.
            Collider[] checkPointColliders = goCheckPoints.GetComponentsInChildren<Collider>();

            foreach (Collider zone in checkPointColliders)
            {
                if (zone.enabled)
                {
                    currentTargetWayPoint = zone.transform;
                    break;
                }
            }

            // With no enabled checkpoint, as after the finish, the text stays as it was.
            if (currentTargetWayPoint == null) return;

            // Starts at first place and moves back one for each opponent that is ahead.
            int currentPosition = 1;
            foreach (GameObject car in carsInRace)
            {
                Transform carTargetWayPoint = car.GetComponent<RCC_AICarController>().target;
                // An opponent whose AI target has a higher sibling index counts as ahead; for
                // example, if the player aims at index 4, an opponent aiming at 5 is ahead.
                if (carTargetWayPoint.GetSiblingIndex() > currentTargetWayPoint.GetSiblingIndex())
                {
                    currentPosition++;
                }
                else if (carTargetWayPoint.GetSiblingIndex() == currentTargetWayPoint.GetSiblingIndex() && CarEnterBtn.inst.GetTargetCar() != null)
                {
                    // When the targets are equal, the car nearer that checkpoint is ahead; when
                    // the player has no car, ties never count.
                    float rangeEnterCar = (CarEnterBtn.inst.GetTargetCar().transform.position - currentTargetWayPoint.transform.position).magnitude;
                    float rangeCurrCar = (car.transform.position - currentTargetWayPoint.transform.position).magnitude;

                    if (rangeEnterCar > rangeCurrCar)
                    {
                        currentPosition++;
                    }
                }
            }
            // The total includes the player: three opponents give "x/4".
            _positionText.text = string.Format("{0}/{1}", currentPosition, carsInRace.Length + 1);
        }

        private bool CheckCars(GameObject car)
        {
            // The player's car always counts as a racer.
            if (CarEnterBtn.inst.GetTargetCar() != null && car == CarEnterBtn.inst.GetTargetCar().gameObject) return true;
            foreach (GameObject currCar in carsInRace)
            {
                if (car == currCar)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnEventTriggerEnter(GetCheckPoint getWayPoint, GameObject car, MeshRenderer meshRenderer)
        {
            // Objects that are not in the race are ignored.
            if (!CheckCars(car)) return;

            // True only for the player's car; opponents take the other branches.
            bool isNotNpcCar = car.transform == CarEnterBtn.inst.GetTargetCar();
            bool isFinish = getWayPoint.isFinishPoint;
            // The finish is open from the start for the opponents; the player's car counts only at
            // the checkpoint shown to it.
            if (isNotNpcCar && !meshRenderer.enabled) return;

            if (!isNotNpcCar && isFinish)
            {
                // An opponent at the finish gets one CarStop, which brakes it to a halt.
                CarStop cs = car.GetComponent<CarStop>();
                if (!cs) car.AddComponent<CarStop>();
            }

            if (isNotNpcCar)
            {
                audioSource.PlayOneShot(speedUp);
                // The checkpoint is hidden and its trigger switched off, and this is what
                // UpdatePositions reads as the player's progress.
                meshRenderer.enabled = false;
                getWayPoint.GetComponent<Collider>().enabled = false;
                getWayPoint.GetComponent<IndicateObjOnMap>().enabled = false;
                int countCheckPoints = getWayPoint.transform.parent.childCount;
                int currentSiblingIndex = getWayPoint.transform.GetSiblingIndex();

                // Example: with five checkpoints and the player at index 2, index 3 is shown and
                // enabled, and index 4 gets its map marker as a preview. At the last checkpoint
                // nothing is enabled.
                int indexNextCheckPoint = currentSiblingIndex + 1;
                if (indexNextCheckPoint < countCheckPoints)
                {
                    Transform currentTransform = getWayPoint.transform.parent.GetChild(indexNextCheckPoint);
                    currentTransform.GetComponent<MeshRenderer>().enabled = true;
                    currentTransform.GetComponent<SphereCollider>().enabled = true;
                    currentTransform.GetComponent<IndicateObjOnMap>().enabled = true;

                    if (indexNextCheckPoint < countCheckPoints - 1)
                    {
                        Transform nextCheckPoint = getWayPoint.transform.parent.GetChild(indexNextCheckPoint + 1);
                        nextCheckPoint.GetComponent<IndicateObjOnMap>().enabled = true;
                    }
                }
            }

            // The first racer of any kind to touch the finish is recorded and never replaced.
            if (isFinish && !carFirst)
            {
                carFirst = car;
            }

            if (isFinish && isNotNpcCar)
            {
                // The player wins only if no opponent reached the finish first.
                if (carFirst == car)
                {
                    Winner();
                }
                else
                {
                    GameOver();
                }
            }
        }

        public void Winner()
        {
            if (needToFinish)
            {
                OnEndRace.Invoke(true);
                GetComponent<BaseQuest>().Completed(true);
            }
        }
        public void GameOver()
        {
            // RaceTimer also calls this when time runs out.
            OnEndRace.Invoke(false);
            GetComponent<BaseQuest>().Completed(false);
        }

        public void StartRacing()
        {
            // Listeners such as CarRacing and RaceTimer start on this event.
            OnStartRace.Invoke();
            started = true;
            // The finish takes the opponents from the start, so one that gets there first is recorded.
            goCheckPoints.transform.GetChild(goCheckPoints.transform.childCount - 1).GetComponent<Collider>().enabled = true;
        }
    }
}
