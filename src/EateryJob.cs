/*
 * A component with no members of its own, so it adds no behaviour itself.
 */
using UnityEngine;

public class EateryJob : MonoBehaviour
{
}
