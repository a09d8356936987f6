/*
 * Hides the magaz object whenever ClickBtn is called.
 */
using UnityEngine;

public class CloseMagazeBtn : MonoBehaviour
{
	public Transform magaz;

	void Start ()
	{
		
	}

	public void ClickBtn()
	{
		magaz.gameObject.SetActive(false);
	}
}
