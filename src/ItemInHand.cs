using UnityEngine;


public class ItemInHand : MonoBehaviour
{
	protected bool isOn;
    public Transform parentTransform;
	// Use this for initialization
	void Start ()
	{
		transform.SetParent(parentTransform);
		transform.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public virtual void On()
	{
		isOn = true;
	}
	
	public virtual void Off()
	{
		isOn = false;
	}
	
}
