/*
 * Moves a character by the animator's root motion and switches rigidbody gravity according to the
 * foot state reported by child FootPlacementData components. Each physics step, if both feet
 * report a nonzero state, gravity is off and the body is held still, or lifted at 0.1 upward when
 * both report state 2. If either foot reports 0, gravity is on. OnAnimatorMove adds the animator's
 * position and rotation deltas straight to the transform.
 */
using UnityEngine;

public class DZCharController : MonoBehaviour
{

    Animator m_Animator;
    Rigidbody m_Rigidbody;
    FootPlacementData[] foots;
    bool bothLegOnGrTrigger;

    float graunDetectOffset = 1;

    void Start()
    {
        foots = GetComponentsInChildren<FootPlacementData>();
        m_Animator = GetComponentInChildren<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator.applyRootMotion = true;
    }

    void FixedUpdate()
    {
        int footBelowGraund = 2;
        // Indexes 0 and 1 require at least two FootPlacementData children; with fewer, this
        // throws.
        if (foots[0].onGraund != 0 && foots[1].onGraund != 0)
        {
            if (foots[0].onGraund == footBelowGraund && foots[1].onGraund == footBelowGraund)
                m_Rigidbody.velocity = Vector3.up * 0.1f;
            else
                m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.useGravity = false;
        }
        else if (foots[0].onGraund == 0 || foots[1].onGraund == 0)
        {
            m_Rigidbody.useGravity = true;
        }

    }


    void FixedUpdate1()
    {
        print(foots.Length);
        print(foots[0].GetCurrentFootWeight());
        print(foots[1].GetCurrentFootWeight());

        Debug.DrawLine(transform.position + transform.up * graunDetectOffset, transform.position + transform.up * graunDetectOffset - transform.up * graunDetectOffset);

        RaycastHit hit;
        // Casts from graunDetectOffset above the pivot down to just past it, on layer mask 1. The
        // body is pulled toward the hit point at three times the gap per second, so a 0.1 gap
        // gives 0.3. A gap of 0.005 gives 0.015, which is under a 0.02 step, so the body snaps
        // onto the point.
        if (Physics.Raycast(transform.position + transform.up * graunDetectOffset, -transform.up, out hit, graunDetectOffset + 0.05f, 1))
        {
            Vector3 point = hit.point;
            Vector3 target = -transform.position + point;

            float force = 3;
            if (target.magnitude * (force) > Time.fixedDeltaTime)
                m_Rigidbody.velocity = (target) * force;
            else
            {
                transform.position = point;
                m_Rigidbody.velocity = Vector3.zero;
            }

            m_Rigidbody.useGravity = false;

        }
        else
        {
            m_Rigidbody.useGravity = true;
        }


    }

    public void OnAnimatorMove()
    {
        transform.position += m_Animator.deltaPosition;
        transform.rotation *= m_Animator.deltaRotation;
    }


}
