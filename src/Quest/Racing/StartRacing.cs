/*
 * Runs the race start. When the player's car enters this trigger, the car is frozen and a
 * countdown runs once per second with tick sounds. At zero the car is freed, RaceGame is told to
 * start, the first checkpoint is revealed, the start marker is hidden and this component removes
 * itself. The countdown text then slides and scales to its resting place. If exactCar is set, only
 * that car can start the race.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Quest.Racing
{
    public class StartRacing : MonoBehaviour
    {
        public int timeToStart = 5;
        public Text textTime;
        public Transform textTimePosition;
        public Vector3 textTimeScale;
        public AudioSource audioSource;
        public AudioClip startTickSound;
        public AudioClip finalTickSound;

        public GetCheckPoint firstGetCheckPoint;
        public System.Action OnStarted;

        public Transform exactCar;

        private float lastTime;

        private void Update()
        {
            lastTime += Time.deltaTime;
            if (lastTime >= 1)
            {
                lastTime = 0;

                // Example with timeToStart 5: the ticks at 5 down to 2 play the start sound, the
                // tick at 1 plays the final sound, and the text shows 4, 3, 2, 1, 0.
                if (timeToStart > 1)
                {
                    audioSource.PlayOneShot(startTickSound);
                }
                else
                {
                    audioSource.PlayOneShot(finalTickSound);
                }

                timeToStart--;
                textTime.text = timeToStart.ToString();

                if (timeToStart == 0)
                {
                    // The player's car is freed and the start event fired before the first
                    // checkpoint can be entered.
                    this.enabled = false;
                    EnableMovingCar();

                    RaceGame.instance.StartRacing();

                    firstGetCheckPoint.GetComponent<MeshRenderer>().enabled = true;
                    firstGetCheckPoint.GetComponent<IndicateObjOnMap>().enabled = true;
                    firstGetCheckPoint.GetComponent<SphereCollider>().enabled = true;
                    GetComponent<MeshRenderer>().enabled = false;
                    // DestroyImmediate removes the component, but the rest of this method still
                    // runs, so the callback and the tweens below still happen.
                    DestroyImmediate(this);

                    if (OnStarted != null) OnStarted();

                    textTime.text = string.Empty;
                    LeanTween.move(textTime.gameObject, textTimePosition.position, 1f);
                    LeanTween.scale(textTime.rectTransform, textTimeScale, 1f);
                }
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            // Trigger messages also reach disabled components, so this entry is what turns the
            // countdown on. Only the player's current car counts.
            if (other.transform.root == CarEnterBtn.inst.GetTargetCar())
            {
                if (exactCar == null)
                {
                    GetComponent<IndicateObjOnMap>().enabled = false;
                    this.enabled = true;
                    // Kinematic holds the car still through the countdown; EnableMovingCar
                    // releases it at zero.
                    DisableMovingCar();
                    textTime.text = timeToStart.ToString();
                    textTime.enabled = true;
                }
                else if (CarEnterBtn.inst.GetTargetCar().Equals(exactCar))
                {
                    GetComponent<IndicateObjOnMap>().enabled = false;
                    this.enabled = true;
                    DisableMovingCar();
                    textTime.text = timeToStart.ToString();
                    textTime.enabled = true;
                }
            }
        }

        private void DisableMovingCar()
        {
            Transform playerCar = CarEnterBtn.inst.GetTargetCar();
            playerCar.GetComponent<Rigidbody>().isKinematic = true;
        }

        private void EnableMovingCar()
        {
            Transform playerCar = CarEnterBtn.inst.GetTargetCar();
            playerCar.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
