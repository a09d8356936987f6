/*
 * Empty marker component with no behaviour of its own.
 */
using UnityEngine;

public class Peshehod_mark : MonoBehaviour {
	
}
