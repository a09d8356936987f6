/*
 * Puts a marker over this car at Start. Unless destroyIsQuestComplete is set, the component then
 * removes itself. Otherwise the car is destroyed on any quest completion, taking its marker with
 * it.
 */
using UnityEngine;

public class TargetArrowCar : MonoBehaviour
{
  public JoinArrow.ColorArrow type;
  public bool destroyIsQuestComplete;
  public bool isBigCar = true;

  void Start()
  {
    JoinArrow.TargetArrowCar(this.gameObject, type, isBigCar);
    if (!destroyIsQuestComplete)
      Destroy(this);
  }

  private void OnEnable()
  {
    if (destroyIsQuestComplete)
    {
      GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }
  }

  private void OnDisable()
  {
    if (destroyIsQuestComplete)
    {
      GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }
  }

  private void QuestComplete(bool result)
  {
    Destroy(gameObject);
  }
}
