/*
 * Holds the player character's stats and inventory counts. They are loaded from PlayerPrefs once
 * in Awake, and only the values that changed are written back. Experience, level and gold are read
 * from AchievementsManager rather than stored here, and the Money setter turns an absolute amount
 * into a gold delta. Stat setters push the new value into the ThirdPersonCharacter or CharLife on
 * the same object, raise a UnityEvent and save. A static inst reference set in Awake gives the
 * shop and weapon scripts access, and a repeating timer calls SaveParams every second after a
 * ten-second delay.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.ThirdPerson;
using Random = UnityEngine.Random;

public class CharParameters : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so scripts that read it in Start rely on this object's Awake having run first.
    /// If several instances exist, the last one to run Awake wins.
    /// </summary>
    public static CharParameters inst;

    /// <summary>
    /// Listeners get the new value after the backing field has been updated. These events are fired
    /// only by the setters, never during loading in Awake.
    /// </summary>
    [HideInInspector]
    public EventChangeIntValue onChangeExpirence;
    [HideInInspector]
    public EventChangeIntValue onChangeMoney;
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_speed;
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_strangth;
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_stamina;
    /// <summary>
    /// Carries the stat multiplier, not the CharLife maximum, which is 100 times that value.
    /// </summary>
    [HideInInspector]
    public EventChangeFloatValue onChangeMax_maxHealth;

    /// <summary>
    /// Snapshot of the values last written to PlayerPrefs, which SaveParams compares against the
    /// live fields to write only what differs. They start at zero, so the first SaveParams writes
    /// every non-zero field, including all four stats, which LoadParams clamps to at least 1.
    /// </summary>
    private int last_expirencePoints;
    private int last_moneyPremium;
    private float last_max_speed;
    private float last_max_strangth;
    private float last_max_stamina;
    private int last_inventarKnife;
    private float last_inventarDEgal;
    private float last_max_health;
    private int last_inventarShotgun;
    private int last_inventarAk47;
    private int last_inventarRPG;
    private int last_inventarPatronsPistol;
    private int last_inventarPatronsShotgun;
    private int last_inventarPatronsVintovka;
    private int last_inventarPatronsRockets;
    private int last_inventarArmor;
    private int last_inventarAids;
    private int last_inventarEnergetics;
    private int last_inventarMolotov;
    private int last_inventarGrenades;


    /// <summary>
    /// Stat multipliers start at 1 and are replaced by clamped PlayerPrefs values in LoadParams.
    /// </summary>
    private float max_speed=1;
    private float max_strangth=1;
    private float max_stamina=1;
    private float max_health=1;
    /// <summary>
    /// Suffix added to every PlayerPrefs key, so for example the speed is stored under
    /// "max_speedWhiteMan".
    /// </summary>
    private string charName="WhiteMan";
    private int expirencePoints;
    private int moneyPremium;
    private int inventarKnife;
    private int inventarDEgal;
    private int inventarAk47;
    private int inventarShotgun;
    private int inventarRPG;
    private int inventarPatronsPistol;
    private int inventarPatronsShotgun;
    private int inventarPatronsVintovka;
    private int inventarPatronsRockets;
    private int inventarArmor;
    private int inventarAids;
    private int inventarEnergetics;
    private int inventarGrenades;
    private int inventarMolotov;

    public GameObject PanelNewLevel;

    /// <summary>
    /// Found with GetComponent in Awake. The stat setters use them without a null check, so setting
    /// a stat needs both components present on this object.
    /// </summary>
    public ThirdPersonCharacter tpc;
    public CharLife clf;

    /// <summary>
    /// Current XP as tracked by AchievementsManager; this class does not store it.
    /// </summary>
    public int Expirence
    {
        get
        {
            return AchievementsManager.CurrentXP;
        }
    }

    /// <summary>
    /// A separate counter stored in PlayerPrefs that grows by 5 on each level-up.
    /// </summary>
    public int ExpirencePoints
    {
        get { return expirencePoints; }
        set
        {
            expirencePoints = value;
            onChangeExpirence.Invoke(value); //обновляем значение в TextExpirence
            SaveParams();
        }
    }

    public int Level //уровень перса
    {
        get { return AchievementsManager.CurrentLvl; }
    }

    public int Money // деньги за миссию
    {
        get { return AchievementsManager.CurrentGold; }
        // Turns an absolute amount into a delta for AddGold: with 300 gold, Money -= 100 assigns
        // 200 and calls AddGold(-100). The event then reports the gold AchievementsManager holds
        // afterwards.
        set { AchievementsManager.AddGold(value-AchievementsManager.CurrentGold); onChangeMoney.Invoke(AchievementsManager.CurrentGold); SaveParams(); }
    }

    public float Max_speed
    {
        get
        {
            return max_speed;
        }

        set
        {
            max_speed = value;
            // Pushed into the controller so the new speed takes effect immediately.
            tpc.m_AnimSpeedMultiplier = max_speed;
            onChangeMax_speed.Invoke(max_speed);
            SaveParams();
        }
    }

    public float Max_strangth
    {
        get
        {
            return max_strangth;
        }

        set
        {
            max_strangth = value;
            tpc.strangthParam = max_strangth;
            onChangeMax_strangth.Invoke(value);
            SaveParams();
        }
    }

    public float Max_stamina
    {
        get
        {
            return max_stamina;
        }

        set
        {
            max_stamina = value;
            tpc.staminaParam = max_stamina;
            // Both current and maximum stamina get the new value, so raising the stat also refills
            // stamina.
            tpc.staminaMaxParam = max_stamina;
            onChangeMax_stamina.Invoke(value);
            SaveParams();
        }
    }

    public float Max_health
    {
        get
        {
            return max_health;
        }

        set
        {
            max_health = value;
            // CharLife works in hit points, 100 per unit of the multiplier: a value of 1.5 gives a
            // maximum of 150, and health is then refilled to that maximum.
            clf.MaxHealth = max_health * 100;
            clf.RestoreHealth();
            onChangeMax_maxHealth.Invoke(value);
            SaveParams();
        }
    }

    /// <summary>
    /// Each inventory setter stores the value and saves. The shop treats the weapon entries as 0/1
    /// ownership flags, while ammo and consumables are counts.
    /// </summary>
    public int InventarKnife
    {
        get
        {
            return inventarKnife;
        }

        set
        {
            inventarKnife = value;
            SaveParams();
        }
    }

    public int InventarDEgal
    {
        get
        {
            return inventarDEgal;
        }

        set
        {
            inventarDEgal = value;
            SaveParams();
        }
    }

    public int InventarShotgun
    {
        get
        {
            return inventarShotgun;
        }
        set
        {
            inventarShotgun = value;
            SaveParams();
        }
    }
    public int InventarAk47
    {
        get
        {
            return inventarAk47;
        }
        set
        {
            inventarAk47 = value;
            SaveParams();
        }
    }

    public int InventarRPG
    {
        get
        {
            return inventarRPG;
        }
        set
        {
            inventarRPG = value;
            SaveParams();
        }
    }

    public int InventarPatronsPistol
    {
        get
        {
            return inventarPatronsPistol;
        }
        set
        {
            inventarPatronsPistol = value;
            SaveParams();
        }
    }

    public int InventarPatronsShotgun
    {
        get
        {
            return inventarPatronsShotgun;
        }
        set
        {
            inventarPatronsShotgun = value;
            SaveParams();
        }
    }

    public int InventarPatronsVintovka
    {
        get
        {
            return inventarPatronsVintovka;
        }
        set
        {
            inventarPatronsVintovka = value;
            SaveParams();
        }
    }

    public int InventarPatronsRockets
    {
        get
        {
            return inventarPatronsRockets;
        }
        set
        {
            inventarPatronsRockets = value;
            SaveParams();
        }
    }

    public int InventarArmor
    {
        get
        {
            return inventarArmor;
        }
        set
        {
            inventarArmor = value;
            SaveParams();
        }
    }

    public int InventarAids
    {
        get
        {
            return inventarAids;
        }
        set
        {
            inventarAids = value;
            SaveParams();
        }
    }

    public int InventarEnergetics
    {
        get
        {
            return inventarEnergetics;
        }
        set
        {
            inventarEnergetics = value;
            SaveParams();
        }
    }

    public int InventarGrenades
    {
        get
        {
            return inventarGrenades;
        }
        set
        {
            inventarGrenades = value;
            SaveParams();
        }
    }

    public int InventarMolotov
    {
        get
        {
            return inventarMolotov;
        }
        set
        {
            inventarMolotov = value;
            SaveParams();
        }
    }

    void Awake()
    {
        // Both lookups must happen before the stat values below are pushed into these components.
        tpc = GetComponent<ThirdPersonCharacter>();
        clf = GetComponent<CharLife>();
        
        // Assigned before loading, so other objects' Start methods see an instance that is already
        // filled.
        inst = this;
        LoadParams();
        // Loaded values go straight into the components, bypassing the setters, so no events fire
        // and nothing is saved during startup.
        if (tpc)
        {
            tpc.staminaParam = max_stamina;
            tpc.staminaMaxParam = max_stamina;
            tpc.strangthParam = max_strangth;
            tpc.m_AnimSpeedMultiplier = max_speed;
        }
        
        if (clf)
        {
            clf.MaxHealth = max_health * 100;
            clf.RestoreHealth();            
        }

        // OnLevelUp is a static event, so the handler is removed in OnDestroy. Otherwise the event
        // would keep calling into a destroyed component.
        AchievementsManager.OnLevelUp += AchievementsManager_OnLevelUp; //вешаем событие на повышение уровня
        // First call comes after 10 seconds, then one every second. Each call writes only changed
        // values, so idle ticks cost just the comparisons.
        InvokeRepeating("SaveParams", 10, 1); // автосохранялка
    }

    void OnDestroy()
    {
        AchievementsManager.OnLevelUp -= AchievementsManager_OnLevelUp;
    }

    void Update()
    {
        // Pressing O grants 500 XP through the normal AchievementsManager path.
        if (Input.GetKeyDown(KeyCode.O))
        {
            AddExp(500);
        }
    }

    /// <summary>
    /// AchievementsManager owns XP, and any level-up it triggers comes back through
    /// AchievementsManager_OnLevelUp.
    /// </summary>
    public void AddExp(int count)
    {
        // expirence везде зависит от AchievementsManager.CurrentXP
        AchievementsManager.AddXP(count);
    }

    /// <summary>
    /// Unlike SaveParams, this flushes PlayerPrefs to disk even when none of this object's values
    /// changed.
    /// </summary>
    public void ForceToSave()
    {
        SaveParams();//принудительно сохраняем параметры
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Each level gained awards 5 points through the property, which raises onChangeExpirence and
    /// saves.
    /// </summary>
    private void AchievementsManager_OnLevelUp(int level)
    {
        AddExp(0);
        ExpirencePoints += 5;// Количество очков, выдаваемых за уровень
        SaveParams();
    }

    private void LoadParams()
    {
        // Missing keys read as 0, so a new character starts with no points and an empty inventory.
        expirencePoints = PlayerPrefs.GetInt("expirencePoints" + charName); // Получить текущее количество очков перса
        moneyPremium = PlayerPrefs.GetInt("moneyPremium" + charName);
        // Clamping turns a missing key's 0 into the minimum of 1 and keeps each stat in range:
        // speed 1 to 2, strength 1 to 10, stamina 1 to 5, health 1 to 1000.
        max_speed = Mathf.Clamp(PlayerPrefs.GetFloat("max_speed" + charName), 1, 2);		//максимальная скорость перса
        max_strangth = Mathf.Clamp(PlayerPrefs.GetFloat("max_strangth" + charName), 1, 10);	//на сколько наносится урон при ударе кулаком
        max_stamina = Mathf.Clamp(PlayerPrefs.GetFloat("max_stamina" + charName), 1, 5);		// выносливость
        max_health = Mathf.Clamp(PlayerPrefs.GetFloat("max_health" + charName), 1, 1000);			// базовое здоровье перса
        inventarKnife = PlayerPrefs.GetInt("inventarKnife" + charName);			// есть нож
        inventarDEgal = PlayerPrefs.GetInt("inventarDEgal" + charName);			// Пистолет
        inventarShotgun = PlayerPrefs.GetInt("inventarShotgun" + charName);		// Дробовик
        inventarAk47 = PlayerPrefs.GetInt("inventarAk47" + charName);			// Автомат
        inventarRPG = PlayerPrefs.GetInt("inventarRPG" + charName);				// Гранатомет
        inventarPatronsPistol = PlayerPrefs.GetInt("inventarPatronsPistol" + charName);// Патроны к пистолету
        inventarPatronsShotgun = PlayerPrefs.GetInt("inventarPatronsShotgun" + charName);// Патроны к дробовику
        inventarPatronsVintovka = PlayerPrefs.GetInt("inventarPatronsVintovka" + charName);// Патроны к автомату
        inventarPatronsRockets = PlayerPrefs.GetInt("inventarPatronsRockets" + charName);// Ракеты
        inventarArmor = PlayerPrefs.GetInt("inventarArmor" + charName);// Броня
        inventarAids = PlayerPrefs.GetInt("inventarAids" + charName);// Аптечки
        inventarEnergetics = PlayerPrefs.GetInt("inventarEnergetics" + charName);// Энергетики
        inventarMolotov = PlayerPrefs.GetInt("inventarMolotov" + charName);// Коктели молитова
        inventarGrenades = PlayerPrefs.GetInt("inventarGrenades" + charName);// Гранаты
    }

    /// <summary>
    /// Called by every setter, by the repeating timer and by ForceToSave. Calling it again with
    /// nothing changed writes nothing.
    /// </summary>
    private void SaveParams()
    {
        // Set whenever any key was written, so PlayerPrefs.Save, the disk flush, runs only when
        // something changed.
        bool need_save = false;
        if (expirencePoints != last_expirencePoints)
        {
            last_expirencePoints = expirencePoints;
            PlayerPrefs.SetInt("expirencePoints" + charName, expirencePoints);
            need_save = true;
        }
        if (moneyPremium != last_moneyPremium)
        {
            last_moneyPremium = moneyPremium;
            PlayerPrefs.SetInt("moneyPremium" + charName, moneyPremium);
            need_save = true;
        }
        // Floats are compared exactly, so any change at all triggers a write.
        if (max_speed != last_max_speed)
        {
            last_max_speed = max_speed;
            PlayerPrefs.SetFloat("max_speed" + charName, max_speed);
            need_save = true;
        }

        if (max_strangth != last_max_strangth)
        {
            last_max_strangth = max_strangth;
            PlayerPrefs.SetFloat("max_strangth" + charName, max_strangth);
            need_save = true;
        }

        if (max_stamina != last_max_stamina)
        {
            last_max_stamina = max_stamina;
            PlayerPrefs.SetFloat("max_stamina" + charName, max_stamina);
            need_save = true;
        }

        if (max_health != last_max_health)
        {
            last_max_health = max_health;
            PlayerPrefs.SetFloat("max_health" + charName, max_health);
            need_save = true;
        }

        if (inventarKnife != last_inventarKnife)
        {
            last_inventarKnife = inventarKnife;
            PlayerPrefs.SetInt("inventarKnife" + charName, inventarKnife);
            need_save = true;
        }

        if (inventarDEgal != last_inventarDEgal)
        {
            last_inventarDEgal = inventarDEgal;
            PlayerPrefs.SetInt("inventarDEgal" + charName, inventarDEgal);
            need_save = true;
        }

        if (inventarShotgun != last_inventarShotgun)
        {
            last_inventarShotgun = inventarShotgun;
            PlayerPrefs.SetInt("inventarShotgun" + charName, inventarShotgun);
            need_save = true;
        }
        if (inventarAk47 != last_inventarAk47)
        {
            last_inventarAk47 = inventarAk47;
            PlayerPrefs.SetInt("inventarAk47" + charName, inventarAk47);
            need_save = true;
        }

        if (inventarRPG != last_inventarRPG)
        {
            last_inventarRPG = inventarRPG;
            PlayerPrefs.SetInt("inventarRPG" + charName, inventarRPG);
            need_save = true;
        }

        if (inventarPatronsPistol != last_inventarPatronsPistol)
        {
            last_inventarPatronsPistol = inventarPatronsPistol;
            PlayerPrefs.SetInt("inventarPatronsPistol" + charName, inventarPatronsPistol);
            need_save = true;
        }

        if (inventarPatronsShotgun != last_inventarPatronsShotgun)
        {
            last_inventarPatronsShotgun = inventarPatronsShotgun;
            PlayerPrefs.SetInt("inventarPatronsShotgun" + charName, inventarPatronsShotgun);
            need_save = true;
        }

        if (inventarPatronsVintovka != last_inventarPatronsVintovka)
        {
            last_inventarPatronsVintovka = inventarPatronsVintovka;
            PlayerPrefs.SetInt("inventarPatronsVintovka" + charName, inventarPatronsVintovka);
            need_save = true;
        }

        if (inventarPatronsRockets != last_inventarPatronsRockets)
        {
            last_inventarPatronsRockets = inventarPatronsRockets;
            PlayerPrefs.SetInt("inventarPatronsRockets" + charName, inventarPatronsRockets);
            need_save = true;
        }

        if (inventarArmor != last_inventarArmor)
        {
            last_inventarArmor = inventarArmor;
            PlayerPrefs.SetInt("inventarArmor" + charName, inventarArmor);
            need_save = true;
        }

        if (inventarAids != last_inventarAids)
        {
            last_inventarAids = inventarAids;
            PlayerPrefs.SetInt("inventarAids" + charName, inventarAids);
            need_save = true;
        }

        if (inventarEnergetics != last_inventarEnergetics)
        {
            last_inventarEnergetics = inventarEnergetics;
            PlayerPrefs.SetInt("inventarEnergetics" + charName, inventarEnergetics);
            need_save = true;
        }

        if (inventarMolotov != last_inventarMolotov)
        {
            last_inventarMolotov = inventarMolotov;
            PlayerPrefs.SetInt("inventarMolotov" + charName, inventarMolotov);
            need_save = true;
        }

        if (inventarGrenades != last_inventarGrenades)
        {
            last_inventarGrenades = inventarGrenades;
            PlayerPrefs.SetInt("inventarGrenades" + charName, inventarGrenades);
            need_save = true;
        }

        if (need_save)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Concrete non-generic subclasses, so Unity can serialize these UnityEvent types as fields.
    /// </summary>
    [Serializable]
    public class EventChangeFloatValue : UnityEvent<float>
    {
    }

    [Serializable]
    public class EventChangeIntValue : UnityEvent<int>
    {
    }
}
