/*
 * Makes an opponent car follow the race. On the start event it unfreezes the car's body, starts
 * its engine and gives it a push; on the end event it disables itself, which also drops its
 * listeners.
 */
using UnityEngine;
namespace Quest.Racing
{
    public class CarRacing: MonoBehaviour
    {
        private void OnEnable()
        {
            // Needs RaceGame.instance, which RaceGame sets in Awake, to exist already.
            RaceGame.instance.OnStartRace.AddListener(OnStartRacing);
            RaceGame.instance.OnEndRace.AddListener(OnStopRacing);
        }

        private void OnDisable()
        {
            RaceGame.instance.OnStartRace.RemoveListener(OnStartRacing);
            RaceGame.instance.OnEndRace.RemoveListener(OnStopRacing);
        }

        private void Start()
        {
            // Detaches the car from its parent so it moves on its own in world space.
            transform.SetParent(null);
        }

        public void OnStartRacing()
        {
            GetComponent<Rigidbody>().isKinematic = false;
            RCC_CarControllerV3 carController = GetComponent<RCC_CarControllerV3>();
            if (!carController.engineRunning) StartCoroutine(carController.StartEngine());
            // A forward speed of 10 units per second, so the car does not set off from rest.
            GetComponent<Rigidbody>().velocity = transform.forward * 10f; 
        }

        public void OnStopRacing(bool state)
        {
            this.enabled = false;
        }
    }   
}
