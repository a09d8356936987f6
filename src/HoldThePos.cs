/*
 * Counts time down while the player's CharParameters collider stays in the trigger and completes
 * the quest when time runs out. Leaving the trigger resets time to its starting value. A TextMesh
 * found under the parent shows the whole seconds left, turned to face the camera.
 */
using UnityEngine;

public class HoldThePos : MonoBehaviour
{
	public float time;
	TextMesh tm;
	float maxTime;

	[SerializeField]
	private GameObject _meshText;

	void Start ()
	{
		maxTime = time;
		// The search covers the parent's children, so the text can be a sibling of this object.
		tm = transform.parent.GetComponentInChildren<TextMesh>();
		if(tm)
			tm.text = string.Empty;
	}

	private bool stay;
    void Update()
    {
        if (stay)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                // Completes the first BaseQuest found in the scene, then removes the map marker,
                // this component and the text object.
                FindObjectOfType<BaseQuest>().Completed(true);

                if (GetComponent<IndicateObjOnMap>() != null)
                    Destroy(GetComponent<IndicateObjOnMap>());

                if (GetComponent<HoldThePos>() != null)
                    Destroy(GetComponent<HoldThePos>());
				
				if(_meshText != null)
                    Destroy(_meshText);        
            }

            if (tm)
            {
                // The cast truncates, so 4.8 shows as "4".
                tm.text = string.Empty + (int) time;
                tm.transform.LookAt(Camera.main.transform);
                // LookAt points the text's forward axis at the camera; the 180 degree turn makes
                // it face the viewer.
                tm.transform.Rotate(transform.up, 180);
            }
        }
    }

	void OnTriggerEnter(Collider c)
	{
		if(c.GetComponent<CharParameters>())
        {
            stay = true;
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.GetComponent<CharParameters>())
		{
		    time = maxTime;
            stay = false;
		    if (tm)
		        tm.text = string.Empty;
		}
	}
}
