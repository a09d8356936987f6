/*
 * Claims the first free MiniMapMark in the scene to point at this object whenever it is enabled,
 * and frees the mark again on disable or destroy.
 */
using UnityEngine;

public class IndicateObjOnMap : MonoBehaviour
{
	private MiniMapMark mark;

    public MiniMapMark Mark
    {
        get { return mark; }
    }
    void OnEnable()
	{
        SetMarks();
    }

	void OnDisable()
	{
	    if (mark) mark.target = null;
	}
	
	void OnDestroy()
	{
	    if (mark) mark.target = null;
	}
	
	private void SetMarks ()
	{
		// If every mark already has a target, mark stays null and nothing is shown.
		MiniMapMark[] marks = FindObjectsOfType<MiniMapMark>();
		foreach (MiniMapMark miniMapMark in marks)
		{
		    if (miniMapMark.target == null)
		    {
		        miniMapMark.target = transform;
                mark = miniMapMark;
                return;
		    }
		}
    }
}
