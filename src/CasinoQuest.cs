/*
 * Turns a casino session into a quest. The quest succeeds once the session's net winnings reach
 * wonCount and fails if the player leaves first. Disabling itself on success also unsubscribes, so
 * a later leave does not fail the completed quest.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(BaseQuest))]
public class CasinoQuest : MonoBehaviour
{
  BaseQuest baseQuest;

  public int wonCount;

	void Awake()
  {
    baseQuest = GetComponent<BaseQuest>();
  }

  void OnEnable()
  {
    CasinoController.Instance.OnWonMoney += WonMoney;
    CasinoController.Instance.OnLostMoney += LostMoney;
    CasinoController.Instance.OnLeaveCasino += LeaveCasino;
  }

  void OnDisable()
  {
    CasinoController.Instance.OnWonMoney -= WonMoney;
    CasinoController.Instance.OnLostMoney -= LostMoney;
    CasinoController.Instance.OnLeaveCasino -= LeaveCasino;
  }

  void OnDestroy()
  {
    CasinoController.Instance.OnWonMoney -= WonMoney;
    CasinoController.Instance.OnLostMoney -= LostMoney;
  }

  void Update()
  {
	
  }

  public void WonMoney(int count, int sessionCount)
  {
    if (sessionCount >= wonCount)
    {
      Debug.Log(sessionCount);
      enabled = false;
      baseQuest.Completed(true);
    }
  }

  public void LostMoney(int count, int sessionCount)
  {
    Debug.Log(sessionCount);
  }

  public void LeaveCasino()
  {
    baseQuest.Completed(false);
  }
}
