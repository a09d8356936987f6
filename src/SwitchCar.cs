/*
 * Replaces a car on the road with a fresh copy of a parked-car prefab, chosen by index, at the
 * same position and rotation. The copy gets the distance-based hiding component. If it has an
 * RCC_CarControllerV3, its engine is stopped and control is disabled. OnCarSpawned on the traffic
 * event master is then raised with its CarLife.
 */
using UnityEngine;


/// <summary>
/// The system of exchange stay and drive cars on the road
/// </summary>
public class SwitchCar : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SwitchCar to wake is the one reached through this field.
    /// </summary>
    public static SwitchCar instance;
    /// <summary>
    /// Array of stay cars
    /// </summary>
    public Transform[] stayPrefabsCars;


    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Perform the exchange of stay and the record for drive
    /// </summary>
    /// <param name="carOnRoad"></param>
    /// <param name="id"></param>
    public Transform SwitchCar2(Transform carOnRoad, int id)
    {
        Transform _fCar = FindCar(id);

        Vector3 pos = carOnRoad.position;
        Quaternion rotation = carOnRoad.rotation;



        // The road car is only deactivated, not destroyed, before its replacement appears in the
        // same place.
        carOnRoad.gameObject.SetActive(false);

        // id must be a valid index into stayPrefabsCars, or FindCar throws before this point is
        // reached.
        Transform _stayCar = Instantiate(_fCar, pos, rotation);

        _stayCar.gameObject.AddComponent<IsCameraFarAwayThenDestroyCar>();



        RCC_CarControllerV3 _carController = _stayCar.gameObject.GetComponent<RCC_CarControllerV3>();

        if (_carController)
        {
            // KillOrStartEngine is called only while the engine runs, so the copy always ends up
            // stopped.
            if (_carController.engineRunning)
            {
                _carController.KillOrStartEngine();
            }

            _carController.canControl = false;
        }



        if (TrafficEventMaster.Instance.OnCarSpawned != null)
        {
            TrafficEventMaster.Instance.OnCarSpawned(_stayCar.GetComponent<CarLife>());
        }


        return _stayCar;
    }


    /// <summary>
    /// Search cars in stay
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Transform FindCar(int id)
    {
        return stayPrefabsCars[id];
    }
}
