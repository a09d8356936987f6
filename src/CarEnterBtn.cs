/*
 * Toggles the player between walking and driving on each OnClick call, using whether the RCC
 * camera is enabled to tell which mode is active. SetTarget must supply a vehicle before the first
 * click, and leaving acts on that same target. Entering swaps the control objects, gives the
 * camera to the car, starts the engine, removes any AI controller and records the entry time.
 * Leaving reverses this, places the character beside the car and may throw it with the car's
 * velocity. Both paths raise a UnityEvent with the character's CharLife and the car's CarLife,
 * then send analytics.
 */
using UnityEngine;

public class CarEnterBtn : MonoBehaviour
{
    public GameObject carController;
    public GameObject charController;
    private Transform target;
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static CarEnterBtn inst;
    public bool inCar;

    public EventCar OnGetInTheCar = new EventCar();
    public EventCar OnGetOutTheCar = new EventCar();

    /// <summary>
    /// Written on entering and read on leaving to work out how many seconds were spent driving.
    /// </summary>
    private System.DateTime datetimeSitCar;

    /// <summary>
    /// A concrete subclass is needed because the two-argument UnityEvent is abstract and cannot be
    /// created directly.
    /// </summary>
    public class EventCar : UnityEngine.Events.UnityEvent<CharLife, CarLife>
    {
    }

    public Transform GetTargetCar()
    {
        return target;
    }

    void Start()
    {
        // Disabling the car controls and enabling the character controls means play always begins
        // on foot.
        inst = this;
        carController.SetActive(false);
        charController.SetActive(true);
    }

    public void OnClick()
    {
        // The camera's enabled state decides the branch. inCar is only written here and never
        // read.
        if (RCC_Camera.Instance.enabled)
        {
            MediatorUnityAnalytics.GetOutOfTheCar(RCC_Camera.Instance.playerCar.name);

            inCar = false;

            carController.SetActive(false);
            charController.SetActive(true);

            RCC_Camera.Instance.enabled = false;
            RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = true;
            RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.gameObject.SetActive(true);

            // Drops the character two units to the car's right.
            RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.position = target.position + target.right * 2;

            RCC_CarControllerV3 car = target.GetComponent<RCC_CarControllerV3>();
            if (car)
            {
                car.KillOrStartEngine();
                car.canControl = false;
                car.sleepingRigid = true;
                car.steerInput = 0;
                car.gasInput = 0;
            }

            OnGetOutTheCar.Invoke(CharParameters.inst.GetComponent<CharLife>(), target.GetComponent<CarLife>());

            if (target.GetComponent<Rigidbody>().velocity.magnitude > 10) // толчек при выходе на полном ходу
            {
                CharParameters.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);

                var ridBodyKar = CharParameters.inst.GetComponentsInChildren<Rigidbody>();
                foreach (var rid in ridBodyKar)
                {
                    // Each child rigidbody of the character gets the car's velocity as an instant
                    // change. A car moving at 15 throws every ragdoll part at 15 in the same
                    // direction.
                    rid.AddForce(target.GetComponent<Rigidbody>().velocity, ForceMode.VelocityChange);
                }
            }

            MediatorUnityAnalytics.CustomEvent("player_out_the_car");
            // Max clamps a negative clock difference to zero. For example, 95.7 seconds truncates
            // to 95.
            int sitOnCarSeconds = (int)System.Math.Max((System.DateTime.Now - datetimeSitCar).TotalSeconds, 0);
            MediatorUnityAnalytics.TimeInCar(sitOnCarSeconds);
        }
        else
        {
            inCar = true;

            charController.SetActive(false);
            carController.SetActive(true);

            RCC_Camera.Instance.enabled = true;

            StayCar stayCarScript = target.GetComponent<StayCar>();
            if (stayCarScript)
            {
                // A parked car is replaced by whatever SwitchCar2 returns. Reassigning target
                // before SetPlayerCar makes the camera, engine start and the later exit all use
                // the returned car.
                target = SwitchCar.instance.SwitchCar2(stayCarScript.transform, stayCarScript.ID);
            }
            
            RCC_Camera.Instance.SetPlayerCar(target.gameObject);

            RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = false;
            RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.gameObject.SetActive(false);

            MediatorUnityAnalytics.GetOutOfTheCar(RCC_Camera.Instance.playerCar.name);

            RCC_CarControllerV3 car = target.GetComponent<RCC_CarControllerV3>();
            if (car)
            {
                car.StartCoroutine(car.StartEngine());
                car.canControl = true;
                car.sleepingRigid = false;
                // Points the mobile buttons and the dashboard at the newly controlled car.
                FindObjectOfType<RCC_MobileButtons>().GetVehicles();

                FindObjectOfType<RCC_DashboardInputs>().currentCarController = car;
            }

            RCC_AICarController aiComponent = target.GetComponent<RCC_AICarController>();
            if(aiComponent)
            {
                // Removing the AI component and zeroing its inputs hands steering and throttle to
                // the player.
                Destroy(aiComponent);

                car.AIController = false;
                car.steerInput = 0;
                car.gasInput = 0;
            }

            OnGetInTheCar.Invoke(CharParameters.inst.GetComponent<CharLife>(), target.GetComponent<CarLife>());
            
            MediatorUnityAnalytics.CustomEvent("player_in_the_car");
            datetimeSitCar = System.DateTime.Now;
        }
    }

    /// <summary>
    /// Sets the vehicle that the next OnClick will enter or leave.
    /// </summary>
    public void SetTarget(Transform t)
    {
        target = t;
    }
}
