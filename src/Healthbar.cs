/*
 * Shows a CharLife's health as an Image fill that appears on every change and then fades out.
 * Awake finds the images and the CharLife under the same root. OnEnable subscribes UpdateHealthBar
 * to OnHealthChanged, and OnDisable and OnDestroy unsubscribe it. Each change restarts the fade
 * coroutine, so the bar stays visible after the latest hit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour
{
	public Image healthbar;
	public bool inWorld = false;
	public float showTime = 1;
	public float disappearingTime = 1;
	CharLife dObj;
	IEnumerator coroutine;
	
	Image[] healthImages;
	
	// Use this for initialization
	void Awake ()
	{
		// Collects every Image under this object, including the fill image, so they all fade
		// together.
		healthImages = GetComponentsInChildren<Image>();
		
		
		if(dObj == null)
		{
			dObj = transform.root.GetComponentInChildren<CharLife>();
		}
	}

	void Start()
	{
		foreach(Image i in healthImages)
		{
			// Starts fully transparent, so the bar is hidden until the first health change.
			i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
		}
		
	}

	void FixedUpdate()
	{
		// In world space the bar turns to face the main camera each physics step.
		if(inWorld)
		transform.LookAt(Camera.main.transform.position);
	}

	void OnEnable()
	{
		// Awake runs before OnEnable, so dObj is already found when subscribing.
		if (dObj != null)
		{
			dObj.OnHealthChanged += UpdateHealthBar;
		}
	}

	void OnDisable()
	{
		if (dObj != null)
		{
			dObj.OnHealthChanged -= UpdateHealthBar;
		}
	}
	
	void OnDestroy()
	{
		if (dObj != null)
		{
			dObj.OnHealthChanged -= UpdateHealthBar;
		}
	}

	public void UpdateHealthBar(float currentHP, float maxHP)
	{
		// For example, 30 of 120 HP gives a fill of 0.25.
		float ratio = currentHP / maxHP;
		healthbar.fillAmount = ratio;
		// Stopping the running fade and starting anew resets the full showTime delay.
		if(coroutine != null){StopCoroutine(coroutine);}
		coroutine = HealthDisappearer();
		StartCoroutine(coroutine);
	}
	
	public IEnumerator HealthDisappearer()
	{
		foreach(Image i in healthImages)
		{
			i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
		}
		yield return new WaitForSeconds(showTime);
		float t = 0;
		while(t < disappearingTime)
		{
			foreach(Image i in healthImages)
			{
				// Alpha falls linearly: with disappearingTime 1 and t 0.25, alpha is 0.75.
				i.color = new Color(i.color.r, i.color.g, i.color.b, Mathf.Lerp(1, 0, t/disappearingTime));
			}
			yield return new WaitForSeconds(Time.deltaTime);
			t+=Time.deltaTime;
		}
	}
}
