/*
 * Each frame, shows this image only while its rect, shifted by its local position, lies entirely
 * inside its parent's rect, and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideImageByParentRect : MonoBehaviour {

	RectTransform _thisRect;
	RectTransform _parentRect;
	Image _image;

	/// <summary>
	/// Start meth.
	/// </summary>
	void Start () {

		_thisRect = GetComponent <RectTransform>();
		_parentRect = transform.parent.GetComponent <RectTransform>();
		_image = GetComponent <Image>();

	}
	/// <summary>
	/// Update meth.
	/// </summary>
	void Update () {

		Vector2 _parentRectLevelPos = new Vector2 ();
		// Only the local x and y are used, so the child's rotation and scale are not taken into
		// account.
		_parentRectLevelPos += new Vector2 (_thisRect.localPosition.x, _thisRect.localPosition.y);

		Rect _parentRectLevel = _parentRect.rect;
		// The child's rect is built in the parent's local space, so it can be compared directly
		// with the parent's own rect.
		Rect _rectChild = new Rect (_thisRect.rect.xMin + _parentRectLevelPos.x,
									_thisRect.rect.yMin + _parentRectLevelPos.y,
			_thisRect.rect.width,
									_thisRect.rect.height);

		// Contain first compares the rects as given, then compares them again using each rect's
		// smaller and larger edges, so rects with negative width or height still compare by their
		// true extents. Touching edges count as inside.
		if (Contain(_parentRect.rect, _rectChild))
			_image.enabled = true;
		else
			_image.enabled = false;

	}

	/// <summary>
	/// 
	/// </summary>
	/// <returns><c>true</c>, if contain was ised, <c>false</c> otherwise.</returns>
	/// <param name="rectContains">Rect contains.</param>
	/// <param name="rectContained">Rect contained.</param>
	bool Contain(Rect rectContains, Rect rectContained)
	{
		// normalized

		if (rectContains.xMin <= rectContained.xMin && rectContains.yMin <= rectContained.yMin && rectContains.xMax >= rectContained.xMax && rectContains.yMax >= rectContained.yMax)
			return true;
		else if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax) && Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax) && Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax) && Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax))
			return true;

		// Any edge of the child that passes the parent's edge leads here, so a partly outside
		// image is hidden.
		return false;
	}

}
