/*
 * Keeps a marker floating above a target and makes its first child bob up and down while spinning.
 * Each frame the root is placed height units above targetGoal. The child moves at speedVertical
 * between local heights distanceVertical above and below its start, rotating by deltaRotate on the
 * way up and by the reverse on the way down. The marker hides while the target is inactive and
 * destroys itself when the target is gone or the marker is disabled.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
  public Transform targetGoal;
  public float speedVertical = 1;
  public float distanceVertical = 10;
  public float height = 2.4f;
  private bool verticalDirection;
  private float targetUpPosition;
  private float targetDownPosition;
  private Transform m_transformTaget;
  public Vector3 deltaRotate;
  private Transform m_transform;
  private MeshRenderer m_meshRenderer;

  private void OnDisable()
  {
    Destroy(gameObject);
  }

  void Awake()
  {
    // The child at index 0 must exist; it is the part that bobs.
    m_transformTaget = transform.GetChild(0);
    m_transform = transform;
    m_meshRenderer = GetComponentInChildren<MeshRenderer>();
  }

  void Start()
  {
    // The bounds surround the child's starting local height: with y at 0 and distanceVertical at
    // 10, the child travels between -10 and 10.
    var local = m_transformTaget.localPosition;
    targetUpPosition = local.y + distanceVertical;
    targetDownPosition = local.y - distanceVertical;
  }

  void Update()
  {
    if (!targetGoal)
    {
      Destroy(gameObject);
      return;
    }

    m_meshRenderer.enabled = targetGoal.gameObject.activeInHierarchy;

    if (!m_meshRenderer.enabled)
      return;

    m_transform.position = targetGoal.position + Vector3.up * height;

    if (verticalDirection)
    {
      Vector3 local = m_transformTaget.localPosition;
      local.y = Mathf.MoveTowards(local.y, targetUpPosition, Time.deltaTime * speedVertical);
      m_transformTaget.localPosition = local;

      if (local.y >= targetUpPosition)
        verticalDirection = false;

      m_transformTaget.Rotate(deltaRotate * Time.deltaTime);
    }
    else
    {
      Vector3 local = m_transformTaget.localPosition;
      local.y = Mathf.MoveTowards(local.y, targetDownPosition, Time.deltaTime * speedVertical);
      m_transformTaget.localPosition = local;

      if (local.y <= targetDownPosition)
        verticalDirection = true;

      m_transformTaget.Rotate(-deltaRotate * Time.deltaTime);
    }
  }

  /// <summary>
  /// Lets a spawner retarget the marker. The bounds are recomputed around the child's current local
  /// height, so a call made mid-bob shifts the range.
  /// </summary>
  public void UpdateNewArrowPosition(Transform target, float height)
  {
    this.height = height;
    targetGoal = target;
    var local = m_transformTaget.localPosition;
    targetUpPosition = local.y + distanceVertical;
    targetDownPosition = local.y - distanceVertical;
  }
}
