/*
 * Blinks the alpha of its object's Image between minAlpha and 1 and raises OnChangeColor with the
 * new colour every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BarBlinking : MonoBehaviour
{
	[System.Serializable]
	public class EventChangeColor : UnityEvent<Color>
	{
	}

	public EventChangeColor OnChangeColor = new EventChangeColor();

	private Image image;
	private float alpha = 1f;
	private float speed = 1f;
	private float minAlpha = 0.1f;
	private float direction = -1f;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	void Update()
	{
		alpha += direction * speed * Time.deltaTime;
		if (alpha <= minAlpha)
		{
			alpha = minAlpha;
			direction = 1f;
		}
		else if (alpha >= 1f)
		{
			alpha = 1f;
			direction = -1f;
		}
		Color color = image.color;
		color.a = alpha;
		image.color = color;
		OnChangeColor.Invoke(color);
	}
}
