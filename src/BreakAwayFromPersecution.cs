/*
 * Runs an escape chase. The car carrying this script is placed behind the main camera, its engine
 * is started, and the RCC AI steers it toward the camera. A spawned dialog's slider shows the
 * distance to the camera, and once that distance passes distanceToEscape, the dialog is removed
 * and the parent quest succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BreakAwayFromPersecution : MonoBehaviour
{
	Transform dialogWin;
	Slider slider;
	Transform target;
	public Transform dialogWindow;
	public float distanceToEscape;
	float value = 0;
	public Vector3 offset;

	void Start ()
	{
		target = Camera.main.transform;
		StartCoroutine(GetComponent<RCC_CarControllerV3>().StartEngine());
		dialogWin = Instantiate(dialogWindow);
		slider = dialogWin.GetComponentInChildren<Slider>();
		slider.maxValue = distanceToEscape;
		// The car spawns at the camera position minus offset; for example, an offset of (0,0,20)
		// puts it 20 units back along world z.
		transform.position = target.transform.position - offset;
	}

	void Update ()
	{
		if(target)
			GetComponent<RCC_AICarController>().target = target;
		UpdateSlider();
	}

	void UpdateTarget()
	{
		if (CharParameters.inst.gameObject.activeSelf)
		{
			target =  CharParameters.inst.gameObject.transform;
		}
		else if (Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar)
		{
			target = Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar;
		}
		else
		{
			Debug.Log("player died");
		}
	}

	void UpdateSlider()
	{
		if (target)
		{
			value = (transform.position - target.transform.position).magnitude;
			slider.value = value;
		}

		// If the target is lost, value keeps its last reading.
		if (slider.maxValue < value)
		{
			Destroy(dialogWin.gameObject);
			GetComponentInParent<BaseQuest>().Completed(true);
		}
	}
}
