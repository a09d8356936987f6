/*
 * Runs a five-reel slot machine and a daily gold bonus. Show opens the panel and gathers the
 * barrels and symbols, which PlayButton needs. PlayButton takes the stake, spins each barrel and
 * passes the longest spin time to CheckElements, whose coroutine reads the symbols resting on the
 * centre line and pays out. Gold changes go through AchievementsManager, and events let the UI and
 * quests track the rate, the session total, and when a spin starts and ends.
 */
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;


public class CasinoController : MonoBehaviour
{
  public RectTransform casinoPanel;
  BarrelElement[] allElements;
  Barrel[] barrels;

  public int startRate;
  public int minRate;
  public int maxRate;

  int rate;
  int winMoney;
  float timeToCheck;

  public AudioClip startSound;
  public AudioClip rollSound;
  public AudioClip errorSound;
  public AudioClip wonSound;
  public AudioClip lostSound;

  /// <summary>
  /// Instance is set in Awake so other components can subscribe in their OnEnable.
  /// </summary>
  public static CasinoController Instance;

	public bool debug = false;

  public event Action<int, int> OnWonMoney;
  public event Action<int, int> OnLostMoney;
  public event Action OnEnterCasino;
  public event Action OnLeaveCasino;
  public event Action StartGame;
  public event Action EndGame;
  public event Action<int> OnChangeRate;

  private string winMessage = "You win money";
  private string lostMessage = "You lost money";
  private string adsMessage = "Do you want increase win?";

  private int[] centerElementsNumbers = new int[5];

  void Awake()
  {
    Instance = this;
  }

	void Start()
	{
		rate = startRate;

        // Seeds an early stored date so the first GetBonus call pays out.
        if (!PlayerPrefs.HasKey("BonusDate"))
            PlayerPrefs.SetString("BonusDate", "2014-01-01");
	}

  void Update()
  {
  }

	IEnumerator _checkElements(float time)
  {
    // Waits in real time, half a second past the longest spin, so the reels have stopped even
    // while time is scaled.
    yield return new WaitForSecondsRealtime(time + 0.5f);
    var centerElements = new BarrelElement[5];

    var i = 0;
    foreach (var be in allElements)
    {
      // Only symbols resting exactly at local height zero count as the visible row.
      if (be.transform.localPosition.y == 0)
      {
        centerElements[i] = be;
        i++;
      }
    }

    i = 0;
    foreach (var ce in centerElements)
    {
      centerElementsNumbers[i] = int.Parse(ce.name);
      i++;
    }

    // Pays once per group of equal numbers, based on the stake rate. A pair pays the rate plus
    // half (25 gives 37 with integer division), three pay double, four pay five times, and five
    // pay twenty times. Two separate pairs each pay.
    var groups = centerElementsNumbers.GroupBy(v => v);
    foreach (var group in groups)
    {
      var wonRate = 0;
      if (group.Count() == 2)
      {
        wonRate = rate + (rate / 2);
        SoundPlayer.Instance.Play(wonSound);
      }
      else if (group.Count() == 3)
      {
        wonRate = rate * 2;
        SoundPlayer.Instance.Play(wonSound);
      }
      else if (group.Count() == 4)
      {
        wonRate = rate * 5;
        SoundPlayer.Instance.Play(wonSound);
      }
      else if (group.Count() == 5)
      {
        wonRate = rate * 20;
        SoundPlayer.Instance.Play(wonSound);
      }
      else if (groups.Count() == 5)
        SoundPlayer.Instance.Play(lostSound);

      if (wonRate > 0)
        Win(wonRate);
    }

    if (EndGame != null)
      EndGame();
    yield return null;
  }

  public void CheckElements(float time)
  {
    if (StartGame != null)
      StartGame();
    SoundPlayer.Instance.Play(startSound);
    SoundPlayer.Instance.Play(rollSound);
    StartCoroutine(_checkElements(time));
  }

  public void Show()
  {
    casinoPanel.gameObject.SetActive(true);
    winMoney = 0;
    if (OnEnterCasino != null)
      OnEnterCasino();

    barrels = FindObjectsOfType<Barrel>();
    allElements = FindObjectsOfType<BarrelElement>();
  }

  public void Close()
  {
    casinoPanel.gameObject.SetActive(false);
    if (OnLeaveCasino != null)
      OnLeaveCasino();
  }

  public void AddRate()
  {
    // Steps by 25 and checks the bound before stepping, so rate stops at the first value not below
    // maxRate.
    if (rate < maxRate)
      rate += 25;
    OnChangeRate(rate);
  }

  public void RemoveRate()
  {
    if (rate > minRate)
      rate -= 25;
    OnChangeRate(rate);
  }
  
  public void GetBonus()
  {
        // Rebuilding today's date from its parts drops the time of day, so the 500 gold bonus is
        // given at most once per calendar day.
        string strCurDate = string.Format("{0:D4}-{1:D2}-{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        DateTime dtCurDate = DateTime.Parse(strCurDate);

        if (DateTime.Parse(PlayerPrefs.GetString("BonusDate")) < dtCurDate)
        {
            AchievementsManager.AddGold(500);
        
            string strBonusDate = string.Format("{0:D4}-{1:D2}-{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            PlayerPrefs.SetString("BonusDate", strBonusDate);
        }
  }

  public void Lost(int lost)
  {
    AchievementsManager.RemoveGold(lost);

    // winMoney is the session net: stakes subtract, wins add, and Show resets it.
    winMoney -= lost;
    if (OnLostMoney != null)
      OnLostMoney(lost, winMoney);
  }

  public void Win(int win, bool increased = false)
  {
    AchievementsManager.AddGold(win);

    winMoney += win;
    if (OnWonMoney != null)
      OnWonMoney(win, winMoney);

    UINotification.ShowNotification(null, XLocalization.Get(winMessage) + ": " + win.ToString(), 3f, true, null, UINotificationParameters.TopSmall);

    // A first win offers a rewarded video. Finishing the video calls Win again with increased set,
    // which pays the same amount once more and offers nothing further.
    if (!increased)
    {
      MediatorUnityAnalytics.OfferRewardedVideo();
      DialogWindow.Show(XLocalization.Get(adsMessage), () => 
      {
        MediatorUnityAnalytics.ShowInterstitialAds();
        AdsController.ShowRewarded();
        AdsManager.Instance.ShowRewardedVideo(() => Win(win, true));
      }, null);
    }
  }

  public void PlayButton()
  {
			if (debug && AchievementsManager.CurrentGold < 100)
				AchievementsManager.AddGold(500);

    if (AchievementsManager.CurrentGold < rate)
    {
      SoundPlayer.Instance.Play(errorSound);
      return;
    }

    // The stake is taken before spinning, so winnings are paid on top of it.
    Lost(rate);
    float maxTime = 0;
    foreach (var barrel in barrels)
    {
      var time = barrel.Play();

      if (time > maxTime)
        maxTime = time;
    }

    CheckElements(maxTime);
  }
}
