/*
 * Every frame, in the editor too, shows the horizontal panel in landscape and the vertical one in
 * portrait; on a square screen both are hidden.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrientationAlignment : MonoBehaviour {

	public GameObject horizontalPanel;
	public GameObject verticalPanel;
	// Update is called once per frame
	void Update ()
	{
		horizontalPanel.SetActive (Screen.height < Screen.width);
		verticalPanel.SetActive (Screen.height > Screen.width);
	}
}
