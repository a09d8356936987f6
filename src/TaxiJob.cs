/*
 * Runs a taxi sub-quest over the pairs in positions, one after another. For each pair it spawns a
 * random pedestrian at the start marker and waits for the player's car to come within 1.5 units of
 * it. The passenger is then hidden as if aboard, and the drop-off happens once the car is within 2
 * units of the end marker. Car enter and exit events from CarEnterBtn move the stage between
 * waiting, holding still and riding. After the last pair, the parent BaseQuest completes with
 * true. If the passenger dies, or the car dies during a ride, it completes with false.
 */
using UnityEngine;

public class TaxiJob : MonoBehaviour
{

    public enum STAGE_QUEST
    {
        NONE = 0,
        GO_TO_PASSENGER = 1,
        TAKE_PASSENGER = 2,
    }
    [System.Serializable]
    public class DataPositions
    {
        public GameObject startPosition;
        public GameObject endPosition;
    }
    public DataPositions[] positions;

    STAGE_QUEST stageQuest;
    CharLife passenger_charLige;
    CarLife passenger_Car;
    Transform tr_playerCar;
    Transform tr_passenger;
    AICharacter botAIChar;

    /// <summary>
    /// A value of -1 means no pair is active. The first NextDataPositions call makes it 0.
    /// </summary>
    int indexPosition = -1;

    /// <summary>
    /// Advances to the next pair and hides every marker. With 3 pairs, the calls give indexes 0, 1
    /// and 2 and return true. The fourth call reaches 3, resets the index to -1 and returns false.
    /// </summary>
    bool NextDataPositions ()
    {
        indexPosition++;
        foreach (var dataPos in positions)
        {
            dataPos.startPosition.SetActive(false);
            dataPos.endPosition.SetActive(false);
        }
        if (indexPosition >= positions.Length)
        {
            indexPosition = -1;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Subscribes before starting the first pair. CarEnterBtn.inst must already exist when this
    /// component is enabled.
    /// </summary>
    void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += OnQuestComplate;
        CarEnterBtn.inst.OnGetInTheCar.AddListener(OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.AddListener(OnGetOutTheCar);
        ActiveSubQuest();
    }

    void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplate;
        CarEnterBtn.inst.OnGetInTheCar.RemoveListener(OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.RemoveListener(OnGetOutTheCar);
    }

    void Update ()
    {
        // This check runs before any stage logic, so a dead passenger fails the quest whatever the
        // stage.
        if (passenger_charLige.CurrentHealth <= 0)
        {
            GetComponentInParent<BaseQuest>().Completed(false);
            return;
        }

        if (stageQuest == STAGE_QUEST.NONE)
        {
            // The passenger is made to follow the start marker, and only the start marker is
            // shown.
            botAIChar.Follow(positions[indexPosition].startPosition.transform.position);
            if (positions[indexPosition].startPosition.activeSelf == false)
            {
                positions[indexPosition].startPosition.SetActive(true);
            }

            if (positions[indexPosition].endPosition.activeSelf == true)
            {
                positions[indexPosition].endPosition.SetActive(false);
            }

            // tr_playerCar is null while the player is on foot, so boarding needs a car within 1.5
            // units of the passenger.
            if (tr_playerCar && Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= 1.5f)
            {
                tr_passenger.gameObject.SetActive(false);
                stageQuest = STAGE_QUEST.TAKE_PASSENGER;
            }
        }

        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            // Following its own position keeps the passenger standing still while the player
            // drives to it.
            botAIChar.Follow(botAIChar.transform.position);

            if (positions[indexPosition].startPosition.activeSelf == false)
            {
                positions[indexPosition].startPosition.SetActive(true);
            }

            if (positions[indexPosition].endPosition.activeSelf == true)
            {
                positions[indexPosition].endPosition.SetActive(false);
            }

            if (tr_playerCar && Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= 1.5f)
            {
                tr_passenger.gameObject.SetActive(false);
                stageQuest = STAGE_QUEST.TAKE_PASSENGER;
            }
        }

        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            // The markers swap so that only the destination is shown.
            if (positions[indexPosition].startPosition.activeSelf == true)
            {
                positions[indexPosition].startPosition.SetActive(false);
            }

            if (positions[indexPosition].endPosition.activeSelf == false)
            {
                positions[indexPosition].endPosition.SetActive(true);
            }

            if (passenger_Car.CurrentHealth <= 0)
            {
                GetComponentInParent<BaseQuest>().Completed(false);
                return;
            }

            // tr_playerCar is not null here. Both ways into this stage require a car, and
            // OnGetOutTheCar leaves the stage before it clears the car.
            if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= 2f)
            {
                GetOutPassenger();
                // The dropped passenger stays in the scene but loses its map indicator, so only
                // the next passenger is marked.
                IndicateObjOnMap iObj = tr_passenger.GetComponent<IndicateObjOnMap>();
                if (iObj)
                {
                    iObj.enabled = false;
                    DestroyImmediate(iObj);
                }

                ActiveSubQuest();
            }
        }
    }

    /// <summary>
    /// Resets the stage and moves to the next pair, or completes the quest successfully when no
    /// pairs remain. Otherwise it spawns and caches the new passenger. It reads the player's
    /// current car, and passenger_Car changes only when a car is found.
    /// </summary>
    void ActiveSubQuest ()
    {
        stageQuest = STAGE_QUEST.NONE;
        if (!NextDataPositions())
        {
            GetComponentInParent<BaseQuest>().Completed(true);
            return;
        }

        GameObject passanger = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        passanger.AddComponent<IndicateObjOnMap>();
        passenger_charLige = passanger.GetComponent<CharLife>();
        tr_passenger = passanger.transform;
        botAIChar = passanger.GetComponent<AICharacter>();

        tr_playerCar = CarEnterBtn.inst.GetTargetCar();
        if (tr_playerCar)
        {
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
        }
    }

    void GetOutPassenger ()
    {
        Vector3 posCar = tr_playerCar.position;
        // Random.Range with ints gives 0..99. The values 51..99 (49 of them) give side 1, and the
        // values 0..50 (51 of them) give -1.
        float side = Random.Range(0, 100) > 50 ? 1 : -1;
        // Places the passenger 1.5 units to the car's right or left, along its right axis.
        tr_passenger.transform.position = new Ray(posCar, tr_playerCar.right).GetPoint(1.5f * side);
        tr_passenger.gameObject.SetActive(true);
    }

    void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        // Only the player-controlled character counts. Other characters getting into cars are
        // ignored.
        bool isThirdPersonControl = charLife.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() != null;
        if (isThirdPersonControl)
        {
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;
            // Sets the stage to GO_TO_PASSENGER whatever the previous stage was.
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        bool isThirdPersonControl = charLife.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() != null;
        if (isThirdPersonControl)
        {
            // If the player leaves mid-ride, the passenger is put out beside the car and must be
            // picked up again.
            if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                GetOutPassenger();
                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }
            passenger_Car = null;
            tr_playerCar = null;
        }
    }

    GameObject SpawnHuman(Vector3 position)
    {
        // Picks a random prefab of the footPassangers type and creates a new instance at the given
        // position.
        GameObject prefab = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject ai = GameObject.Instantiate(prefab);
        ai.transform.position = position;
        return ai;
    }

    /// <summary>
    /// Subscribed to quest completion in OnEnable, but it has an empty body.
    /// </summary>
    void OnQuestComplate(bool state)
    {
    }
}
