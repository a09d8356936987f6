/*
 * Marks the characters of the Text on its object, from underlineStart up to underlineEnd, as
 * underlined.
 */
using UnityEngine;

public class Underline : MonoBehaviour
{
	public int underlineStart;
	public int underlineEnd;
}
