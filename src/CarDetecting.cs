/*
 * Each frame, finds a car within 2.8 units of this object, shows the shared CarEnterBtn and points
 * it at that car, or hides the button when no car qualifies. StayCar cars are checked first; an
 * RCC car counts only if its rigidbody moves slower than 1 and it is not part of a CarRacing.
 */
using UnityEngine;

using Quest.Racing;
/// <summary>
/// for NPC AIs
/// </summary>
public class CarDetecting:MonoBehaviour {
	public LayerMask maskCars;
	/// <summary>
	/// Static, so every instance shares the one button that is looked up by the first Start.
	/// </summary>
	private static CarEnterBtn carBtn;
	
	private Transform m_transform;
	private GameObject m_gocarBtn;

	private void Start()
	{
		if (carBtn==null)carBtn = FindObjectOfType<CarEnterBtn>();
		m_gocarBtn = carBtn.gameObject;
	}
	
	private void Awake()
	{
		m_transform = GetComponent<Transform>();
	}
	private void Update()
	{
		Transform rcc= StayCar.CompareDistanceToCar(m_transform.position, 2.8f);
		if (rcc)
		{
			if (!m_gocarBtn.activeSelf)
			{
				m_gocarBtn.SetActive(true);
			}
			carBtn.SetTarget(rcc);
				
			return;
		}else
		{
			
			Transform rccv3= RCC_CarControllerV3.CompareDistanceToCar(m_transform.position, 2.8f);
			if (rccv3)
			{
				if (rccv3.GetComponentInParent<Rigidbody>().velocity.magnitude <1
				    && !rccv3.GetComponentInParent<CarRacing>())
				{
					if (!m_gocarBtn.activeSelf)
					{
						m_gocarBtn.SetActive(true);
					}
					carBtn.SetTarget(rccv3);
					return;
				}
			}
		}
		if (m_gocarBtn.activeSelf)
		{
			m_gocarBtn.SetActive(false);
		}
	}

	private void OnTriggerEnter(Collider col)
	{

	}
	
	private void OnTriggerExit(Collider col)
	{
		
	}
}
