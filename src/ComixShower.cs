/*
 * Publishes itself as Instance on Awake and activates the comix object on Start.
 */
using UnityEngine;

public class ComixShower : MonoBehaviour
{
	public static ComixShower Instance;
	public GameObject comix;

	private void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		ShowComix();
	}
	
	void Update ()
	{
		
	}


	void ShowComix()
	{
		comix.SetActive(true);
	}
}
