/*
 * Brakes a car to a halt by pulling its velocity toward zero every frame.
 */
using UnityEngine;

public class CarStop : MonoBehaviour
{
    private Rigidbody m_rigidbody;
    private float speed = 50;
    private void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        // At 50 per second, a car moving at 40 stops in 0.8 seconds.
        m_rigidbody.velocity = Vector3.MoveTowards(m_rigidbody.velocity, Vector3.zero, Time.deltaTime * speed);
    }
}
