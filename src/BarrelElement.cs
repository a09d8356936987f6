/*
 * Shows one slot symbol and scrolls it down one cell per frame while its barrel spins, wrapping it
 * back to the top of the column.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BarrelElement : MonoBehaviour
{
  bool play;
  float timeToMove;
  Barrel barrel;
  float barrelSize;

  void Awake()
  {
    barrel = GetComponentInParent<Barrel>();
  }

  void Start()
  {
    // The object name must parse as an integer; names 1 to 9 load a sprite with a leading zero
    // instead.
    var sprite = Resources.Load<Sprite>(gameObject.name);
    GetComponent<Image>().sprite = sprite;
    if (int.Parse(gameObject.name) >= 1 && int.Parse(gameObject.name) <= 9)
      GetComponent<Image>().sprite = Resources.Load<Sprite>("0" + gameObject.name);
  }

  void Update()
  {
    if (play)
    {
      transform.localPosition = transform.localPosition + new Vector3(0, -(barrel.cellSize + barrel.offset), 0);
      // Unscaled time keeps the spin running while the game is paused.
      timeToMove -= Time.unscaledDeltaTime;
      if (timeToMove <= 0)
        play = false;
    }
    // With BarrelSize 540 and cellSize 100, an element that drops below -270 jumps to 220.
    if (transform.localPosition.y < -barrel.BarrelSize / 2)
      transform.localPosition = new Vector2(0, barrel.BarrelSize / 2 - barrel.cellSize / 2);
  }

  public void Play(float time)
  {
    play = true;
    timeToMove = time;
  }
}
