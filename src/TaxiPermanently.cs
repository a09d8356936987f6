/*
 * Runs an endless loop of pickup and drop-off jobs, stepping through the positions array one pair
 * at a time, spawning a random pedestrian at each start point and paying gold when the player's
 * car reaches the matching end point. Update drives a small state machine in stageQuest, while the
 * car enter and exit events from CarEnterBtn.inst switch stages and keep tr_playerCar and
 * passenger_Car current. ActiveSubQuest fills the passenger fields that every stage reads, so it
 * must run before the stage logic. It runs once the CarEnterBtn instance exists, again after
 * each payout delay, and when the passenger dies.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Скрипт задачи "Такси"
/// </summary>
public class TaxiPermanently : MonoBehaviour
{
    /// <summary>
    /// Маркер на мини карте
    /// </summary>
    public MiniMapMark taxiMiniMapMark;
    /// <summary>
    /// Точки загрузки и выгрузки пассажира. 
    /// Не привязаны к квестам, нет ограничения по времени, т.е. квест бесконечный, пока его не закроет игрок, т.е. игрок постоянно будет получать деньги за выполнения квеста
    /// </summary>
    public DataPositions[] positions;
    /// <summary>
    /// Стадии выполнения квеста:
    /// NONE = просто неопределенное состояние, так бывает когда еще не подгрузили данные
    /// GO_TO_PASSENGER = след в направлении стоя пассажира
    /// TAKE_PASSENGER = след в направлении места высадки
    /// </summary>
    public enum STAGE_QUEST
    {
        /// <summary>
        /// Set by ActiveSubQuest for each new passenger and when the car is destroyed; pickup is
        /// still handled in this stage when the player was already in a car, but without the
        /// BaseQuest check.
        /// </summary>
        NONE,
        /// <summary>
        /// Entered whenever the player gets into any car, and again after leaving one mid-ride.
        /// </summary>
        GO_TO_PASSENGER,
        TAKE_PASSENGER
    }
    /// <summary>
    /// Сколько денег даём за завершения квеста
    /// </summary>
    public int money = 100;
    /// <summary>
    /// Задержка прежде чем стартанут след задание
    /// </summary>
    public float delayNextCar = 5f;

    /// <summary>
    /// Localization key; the notification shows its translated text, a space, then money, e.g. the
    /// text followed by " 100".
    /// </summary>
    public string idMessageComplite = "GoldEarned";

    /// <summary>
    /// Индекс текущего данного
    /// </summary>
    private int indexPosition = -1;
    /// <summary>
    /// Ожидает ли квест запустить новые позиции старта/окончания
    /// </summary>
    private bool isWaitNextCar;
    /// <summary>
    /// Так как после получения награжды ихдет задержка запуска след квеста, то мигает стрелка, как будто квест вновь получен. 
    /// Этовр ремя показывает сколько ждать прежде чем найти машину
    /// </summary>
    private float lastTimeWaitNextCar;
    /// <summary>
    /// Текущая стадия выполнения квеста
    /// </summary>
    private STAGE_QUEST stageQuest = STAGE_QUEST.NONE;

    // далее только используется при ведение квеста

    private CharLife passenger_charLige;
    private CarLife passenger_Car;
    private Transform tr_playerCar;
    private Transform tr_passenger;
    private AICharacter botAIChar;
    /// <summary>
    /// Radius for both pickup and drop-off: the car must come within 5 units of the passenger, then
    /// of the end marker.
    /// </summary>
    [SerializeField]
    private float distanceToCar = 5f;
    private CarEnterBtn carEnterBtn;

    private void OnEnable()
    {
        // Listeners are attached here only if CarEnterBtn.inst already exists; otherwise Update
        // does it once the instance appears, using carEnterBtn == null as the sign that it hasn't
        // happened yet.
        if(CarEnterBtn.inst)
        {
            carEnterBtn = CarEnterBtn.inst;

            carEnterBtn.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.AddListener(OnGetOutTheCar);

            ActiveSubQuest();
        }
    }

    private void OnDisable()
    {
        CarEnterBtn.inst.OnGetInTheCar.RemoveListener(OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.RemoveListener(OnGetOutTheCar);
    }

    private void Update()
    {
        if(CarEnterBtn.inst && carEnterBtn == null)
        {
            carEnterBtn = CarEnterBtn.inst;

            carEnterBtn.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.AddListener(OnGetOutTheCar);

            ActiveSubQuest();
            // The new passenger starts, and gets its health, before the next frame.
            return;
        }

        //если мы ждем след автомобиль
        if (isWaitNextCar)
        {
            // Counts the pause after a payout; with delayNextCar at 5, the next passenger spawns
            // once about five seconds of frame time have passed.
            lastTimeWaitNextCar += Time.deltaTime;
            if (lastTimeWaitNextCar >= delayNextCar)
            {
                lastTimeWaitNextCar = 0;
                isWaitNextCar = false;
                ActiveSubQuest();
            }

            // Returning here also stops the TAKE_PASSENGER branch from paying again, because
            // stageQuest stays TAKE_PASSENGER until ActiveSubQuest resets it.
            return;
        }

        // Until the CarEnterBtn instance exists, ActiveSubQuest has not run and there is no passenger.
        if (carEnterBtn == null) return;

        //если пассажир погиб, то сбрасываем индекс позиций
        if (passenger_charLige.CurrentHealth <= 0)
        {
            // The positions start over from the first pair with a new passenger.
            indexPosition = -1;
            ActiveSubQuest();
            return;
        }

        //ожидает ли выпавшая миссия момента начала
        if (stageQuest == STAGE_QUEST.NONE)
        {
            // The bot is told to follow its own start marker, and the markers are forced so only
            // the start one shows.
            taxiMiniMapMark.target = tr_passenger;
            botAIChar.Follow(positions[indexPosition].startPosition.transform);
            if (positions[indexPosition].startPosition.activeSelf == false)
            {
                positions[indexPosition].startPosition.SetActive(true);
            }
            if (positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(false);
            }

            if (tr_playerCar)
            {
                // A pickup here leads to TAKE_PASSENGER in the same frame, because the stage
                // checks below are separate ifs, not else-ifs.
                if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= distanceToCar)
                {
                    tr_passenger.gameObject.SetActive(false);
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
        }

        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            taxiMiniMapMark.target = tr_passenger;

            // Points the bot's follow target at its own transform instead of the start marker.
            botAIChar.Follow(botAIChar.transform);

            if (positions[indexPosition].startPosition.activeSelf == false)
            {
                positions[indexPosition].startPosition.SetActive(true);
            }
            if (positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(false);
            }

            if (tr_playerCar)
            {
                // The passenger is shown only while the car is within 30 units, and hidden
                // otherwise.
                if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= 30)
                {
                    tr_passenger.gameObject.SetActive(true);
                }
                else
                {
                    tr_passenger.gameObject.SetActive(false);
                }

                // Pickup also waits until no BaseQuest object exists; FindObjectOfType searches
                // the scene on each frame this runs.
                if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= distanceToCar
                    && FindObjectOfType<BaseQuest>() == null)
                {
                    tr_passenger.gameObject.SetActive(false);
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
            else
            {
                // With no car, e.g. after OnGetOutTheCar cleared tr_playerCar, the passenger stays
                // hidden.
                tr_passenger.gameObject.SetActive(false);
            }
        }
        
        //ожидает ли миссия завершения
        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf)
            {
                positions[indexPosition].startPosition.SetActive(false);
            }
            if (positions[indexPosition].endPosition.activeSelf == false)
            {
                positions[indexPosition].endPosition.SetActive(true);
                // The minimap target is cleared only on the frame the end marker turns on, since
                // the marker stays active afterwards.
                taxiMiniMapMark.target = null;
            }

            if (passenger_Car.CurrentHealth <= 0)
            {
                // If the car is destroyed the stage falls back to NONE, where the car must again
                // come near the passenger.
                stageQuest = STAGE_QUEST.NONE;
            }
            else
            {
                if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= distanceToCar)
                {
                    GetOutPassenger();

                    // The passenger object is removed after 5 seconds, while its map indicator is
                    // removed at once.
                    Destroy(tr_passenger.gameObject, 5);
                    IndicateObjOnMap relObj = tr_passenger.GetComponent<IndicateObjOnMap>();
                    if(relObj)
                    {
                        relObj.enabled = false;
                        DestroyImmediate(relObj);
                    }

                    positions[indexPosition].endPosition.SetActive(false);

                    AchievementsManager.AddGold(money);
                    if (AchievementsUI.Instance)
                    {
                        // Gold is added even without AchievementsUI.Instance; only the 3-second
                        // notification, given ShowProfileWindow as its callback, depends on it.
                        UINotification.ShowNotification(null, XLocalization.Get(idMessageComplite) + " " + money.ToString(), 3f, false, AchievementsUI.Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
                    }

                    // Starts the delay counted at the top of Update, after which ActiveSubQuest
                    // spawns the next passenger.
                    isWaitNextCar = true;
                }
            }
        }
    }

    /// <summary>
    /// Запускаем следующий дата детектор
    /// </summary>
    /// <returns>Запустился ли очередной предмет из массива</returns>
    private bool NextDataPositions()
    {
        // The first call moves from -1 to 0; with 3 pairs, index 2 becomes 3, wraps to 0 and
        // returns false.
        indexPosition++;

        foreach (DataPositions item in positions)
        {
            item.startPosition.SetActive(false);
            item.endPosition.SetActive(false);
        }
        if (indexPosition >= positions.Length)
        {
            indexPosition = 0;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Установить подзадачу
    /// </summary>
    private void ActiveSubQuest()
    {
        // Resetting to NONE lets Update handle pickup even when the player is already in the car
        // found by GetTargetCar below.
        stageQuest = STAGE_QUEST.NONE;

        //запускаем следующий дата детектор
        if (NextDataPositions() == false)
        {
            //если больше предметов нет, то запускам заново 0 индекс
            indexPosition = 0;
        }

        // positions needs at least one pair, since an index is always read here, 0 after
        // wrap-around.
        GameObject human = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        passenger_charLige = human.GetComponent<CharLife>();
        tr_passenger = human.transform;
        botAIChar = human.GetComponent<AICharacter>();

        // If this yields no car, tr_playerCar stays empty until OnGetInTheCar sets it.
        tr_playerCar = CarEnterBtn.inst.GetTargetCar();

        if (tr_playerCar)
        {
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
        }
    }

    /// <summary>
    /// Высадить пассажира рядом с машиной
    /// </summary>
    private void GetOutPassenger()
    {
        // Random.Range(0, 100) on ints gives 0 to 99, so side is 1 for 51 to 99 and -1 otherwise;
        // the passenger lands 1.5 units to the car's right or left.
        Vector3 spawnPoint = tr_playerCar.position;
        //выставляем случайную сторону
        float side = Random.Range(0, 100) > 50 ? 1 : -1;

        tr_passenger.transform.position = new Ray(spawnPoint, tr_playerCar.right).GetPoint(1.5f * side);
        tr_passenger.gameObject.SetActive(true);
    }

    /// <summary>
    /// Игрок сел в транспорт
    /// </summary>
    /// <param name="charLife"></param>
    /// <param name="carLife"></param>
    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        // The player is told apart from other characters by a ThirdPersonUserControl component.
        bool isPlayer = charLife.GetComponent<ThirdPersonUserControl>() != null;
        if (isPlayer)
        {
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;

            // Set whatever the current stage is, so getting back into a car mid-ride restarts from
            // pickup.
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    /// <summary>
    /// Игрок вылез вне транспорта
    /// </summary>
    /// <param name="charLife"></param>
    /// <param name="carLife"></param>
    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        bool isPlayer = charLife.GetComponent<ThirdPersonUserControl>() != null;
        if (isPlayer)
        {
            //если игрок не довез, то сажаем обратно пешехода
            if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                // A ride cut short puts the passenger beside the car and returns to pickup; once
                // tr_playerCar is cleared below, Update keeps the passenger hidden until the
                // player is in a car again.
                GetOutPassenger();

                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }

            passenger_Car = null;
            tr_playerCar = null;
        }
    }

    /// <summary>
    /// Заспавнить NPC
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    private GameObject SpawnHuman(Vector3 position)
    {
        // Picks a random footPassangers prefab from NpcAsset, instantiates it, then moves the copy
        // to the given point.
        GameObject randomPedestrianPrefab = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject human = Instantiate(randomPedestrianPrefab);
        human.transform.position = position;

        return human;
    }
    /// <summary>
    /// Точки погрузки/разгрузки пассажира
    /// </summary>
    [System.Serializable]
    public class DataPositions
    {
        /// <summary>
        /// Начальная позиция
        /// </summary>
        public GameObject startPosition;
        /// <summary>
        /// Конечная позиция
        /// </summary>
        public GameObject endPosition;
    }
}
