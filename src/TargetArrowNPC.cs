/*
 * Puts a marker over this NPC at Start, then removes itself.
 */
using UnityEngine;

public class TargetArrowNPC : MonoBehaviour
{
  public JoinArrow.ColorArrow type;

	void Start ()
  {
    JoinArrow.TargetArrowNPC(this.gameObject, type);
    Destroy(this);
	}	
}
