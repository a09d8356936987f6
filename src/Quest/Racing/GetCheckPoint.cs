/*
 * Reports every trigger entry at a checkpoint through one static event that all checkpoints share.
 * It passes the entering object's root and the checkpoint's renderer, so a hit on any part of a
 * car maps to the whole car.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Quest.Racing
{
    public class GetCheckPoint : MonoBehaviour
    {
        public class EvenTriggerEnter : UnityEvent
        <GetCheckPoint, GameObject, MeshRenderer> { };

        public static EvenTriggerEnter OnEvenetTriggerEnter = new EvenTriggerEnter();

        private MeshRenderer m_meshRenderer;

        public bool isFinishPoint;

        void Awake()
        {
            m_meshRenderer = GetComponent<MeshRenderer>();
        }

        void OnEnable()
        {
            // Only the last child is the finish: with five checkpoints, index 4 gives 5 == 5.
            isFinishPoint = transform.parent.childCount == transform.GetSiblingIndex() + 1;
        }

        void OnTriggerEnter(Collider other)
        {
            OnEvenetTriggerEnter.Invoke(this, other.transform.root.gameObject, m_meshRenderer);
        }
    }
}
