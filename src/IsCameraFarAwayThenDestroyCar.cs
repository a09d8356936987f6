/*
 * Deactivates this car's GameObject once the main camera is 70 units or more away, checking only
 * about every five seconds. When afterQuestComplete is set, Update does nothing until the
 * quest-completed event clears that flag.
 */
using UnityEngine;

/// <summary>
/// When main camera is far away from car then destroy this car.
/// </summary>
public class IsCameraFarAwayThenDestroyCar : MonoBehaviour
{
    public bool afterQuestComplete;
    private Transform m_transformCamera;
    private float lastTime;

    void OnEnable()
    {
        if (afterQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted += QuestComplete;
        }
    }

    void OnDisable()
    {
        if (afterQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted -= QuestComplete;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (afterQuestComplete)
        {
            return;
        }

        // Frame time adds up so the check runs about every 5 seconds. The first pass only caches
        // the camera transform, so the earliest a car can be hidden is after about 10 seconds.
        lastTime += Time.deltaTime;
        if (lastTime >= 5f)
        {
            lastTime = 0;

            if (m_transformCamera == null)
            {
                m_transformCamera = Camera.main.transform;
            }
            else if (m_transformCamera != null)
            {
                if (Vector3.Distance(transform.position, m_transformCamera.position) >= 70f)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clearing the flag starts the distance checks; the handler unsubscribes here, since OnDisable
    /// unsubscribes only while the flag is still true.
    /// </summary>
    private void QuestComplete(bool state)
    {
        afterQuestComplete = false;
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }
}
