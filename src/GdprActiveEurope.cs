/*
 * Hides its own object each time it is enabled unless the stored Europe flag is true.
 */
using UnityEngine;

public class GdprActiveEurope : MonoBehaviour {

	void OnEnable () {
        gameObject.SetActive(ControllerGpdrData.IsEurope);


    }
}
