/*
 * Lays out a vertical column of slot symbols and spins them together. Start sizes each child cell
 * and stacks the cells centred on zero; Play starts every element for one random duration and
 * returns that duration.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
  public float cellSize;
  public float offset;
  private BarrelElement[] barrelElements;
  public float BarrelSize;

  void Start()
  {
    barrelElements = GetComponentsInChildren<BarrelElement>();

    // With five cells of 100 and an offset of 10, the size is 540, and element i sits at (i - 2) *
    // 110, from -220 up to 220.
    BarrelSize = (cellSize * barrelElements.Length) + ((barrelElements.Length - 1) * offset);

    for (int i = 0; i < barrelElements.Length; i++)
    {
      barrelElements[i].GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
      var v = i - (barrelElements.Length / 2);
      var pos = v * (cellSize + ((i == 0 && i == barrelElements.Length - 1) ? 0 : offset));
      barrelElements[i].GetComponent<RectTransform>().localPosition = new Vector2(0, pos);
    }
  }

  void Update()
  {

  }

  public float Play()
  {
    var time = Random.Range(0.5f, 7f);
    foreach (var be in barrelElements)
    {
      be.Play(time);
    }

    return time;
  }
}
