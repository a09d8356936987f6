/*
 * Steers a non-player character through a ThirdPersonCharacter and makes its fight or wander
 * decisions. Each physics step it walks toward target_pos, where Vector3.zero means "no
 * destination". Once per interval it decides what to do next. When not fighting, it wanders to
 * terrain points found by GetWayPoint, and it joins the fight as soon as any AIChar within 50
 * units is fighting, so fighting spreads from neighbour to neighbour. In fighting mode target_pos
 * follows target_for_attake: melee attacks cycle through attacking and resting phases, ranged
 * attacks toggle shooting, and a lost target is replaced by the nearest CharLife root within 100
 * units.
 */
using UnityEngine;

public class AIChar : MonoBehaviour
{
	public bool rangedWeapon = false;
	public float stopDistance = 10;
	
	/// <summary>
	/// Time since the last decision tick; it is compared with interval in FixedUpdate.
	/// </summary>
	float t1;
	


	float interval = 1;
	float speed = 0.3f;
	
	float new_target_dist = 25;

	public UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter character{get;private set;}

	Vector3 target_pos;

	public bool Fighting_mode_ai {get{return fighting_mode_ai;}}
	public bool fighting_mode_ai;
	public Transform target_for_attake;

	//Stats
	const float pauseBetweenAtacke = 3;
	bool attacking = false;
	/// <summary>
	/// Positive values count down an attacking phase and negative values count up a resting phase.
	/// With interval 1 and pause 3 it goes 3, 2, 1, 0 (then set to -3) over three attacking ticks,
	/// then -2, -1, 0, 1 (then set to 3) over four resting ticks.
	/// </summary>
	float timeBetweenAtacke = pauseBetweenAtacke;
	
	// Use this for initialization
	void Start ()
	{
		speed = 0.3f;

		

		character = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
		target_pos = Vector3.zero;


		// A random starting phase spreads the decision ticks of many characters over different
		// frames.
		t1 = interval * Random.value;
	}

	/// <summary>
	/// Besides storing the target, this switches to fighting mode, which raises speed to 1.
	/// </summary>
	public void SetAttakedTarged(Transform t)
	{
		target_for_attake = t;
		FigthingOn();
	}

public void FigthingOn()
	{
		fighting_mode_ai = true;
		t1 = interval * Random.value;
		
		speed = 1f;
		
	}

	public void SetTarget(Transform t)
	{
		target_pos = t.position;
	}

	public void SetTarget(Vector3 t)
	{
		target_pos = t;
	}
	
	void FixedUpdate ()
	{
		// With stamina almost gone the character stands still and stops attacking. It returns
		// before the decision tick, so the timer does not advance either.
		if(character.staminaParam < 0.1f)
		{
			character.Move(Vector3.zero, false, false);
			character.Attake(0);
			return;
		}
		if(fighting_mode_ai)
		{
			if(target_for_attake == null)
				target_pos = Vector3.zero;
			else
				target_pos = target_for_attake.position;
			// A target without a Rigidbody is dropped, but its position was already copied above,
			// so the character still heads there until the next decision tick picks a new target.
			if(target_for_attake != null && target_for_attake.GetComponent<Rigidbody>() == null)
				target_for_attake = null;

		}


		
				if(target_pos != Vector3.zero)
				{
					
					Vector3 dir = target_pos - transform.position;
					// Flattening ignores height, so a target above or below does not shorten the
					// horizontal step.
					dir.y = 0;
					
					if(!rangedWeapon)
					{
						// Melee characters slow to half speed in the last unit before the target.
						if(dir.magnitude < 1f)
						{
							character.Move(dir.normalized*speed/2f, false, false);
						}
						else
							character.Move(dir.normalized*speed, false, false);
					}
					else
					{
						if(dir.magnitude < stopDistance)
						{
							// Inside stopDistance the move vector is not normalized, so the
							// character slows as it closes in. For example, with speed 1 and the
							// target 8 units away, the vector length is 2.
							character.Move(new Vector3(dir.x*speed/4f, dir.y*speed/4f, dir.z*speed/4f), false, false);
						}
						else
						{
							character.Move(dir.normalized*speed, false, false);
						}
					}
				}
				else
				{
					character.Move(Vector3.zero, false, false);
				}
		
		t1 += Time.deltaTime;
		if(t1 < interval)
		{
			return;
		}
		// Everything below runs at most once per interval.
		t1 = 0;
		
		if(fighting_mode_ai)
		{
			if(!rangedWeapon)
			{
				// Reach uses the full 3D distance, including height, and also needs the target to
				// still have a Rigidbody.
				bool targetInReach = Vector3.Distance(target_pos, transform.position)<1f && target_for_attake!=null && target_for_attake.GetComponent<Rigidbody>() != null;
				if(targetInReach)
				{
					if(timeBetweenAtacke > 0)
					{
						character.Attake(1);
						timeBetweenAtacke-=interval;
						if(timeBetweenAtacke <= 0){timeBetweenAtacke = -pauseBetweenAtacke;}
					}
					else
					{
						character.Attake(0);
						timeBetweenAtacke+=interval;
						if(timeBetweenAtacke > 0){timeBetweenAtacke = pauseBetweenAtacke;}
					}
				}
				else
				{
					// Out of reach the counter keeps rising without the clamp, which shortens a
					// pending rest phase.
					character.Attake(0);
					timeBetweenAtacke+=interval;
				}
			}
			else
			{
				if(Vector3.Distance(target_pos, transform.position)<stopDistance && target_for_attake!=null && target_for_attake.GetComponent<Rigidbody>() != null)
				{
					// Each tick in range flips the weapon between shooting and stopped.
					if(!character.currentWeapon.shooting)
					{
						character.Attake();
					}
					else
					{
						character.StopAttake();
					}
				}
			}
			if(target_for_attake == null)
			{
				// Keeps the closest root that has a CharLife. The own-root check only excludes
				// this character when this component sits on the root transform.
				foreach(Collider c in Physics.OverlapSphere(transform.position, 100))
				{
					if(c.transform.root.GetInstanceID() != transform.GetInstanceID() && c.transform.root.GetComponent<CharLife>())
					{
						if(target_for_attake == null)
							target_for_attake = c.transform.root;
						else if(Vector3.Distance(target_for_attake.position, transform.position) > Vector3.Distance(c.transform.root.position, transform.position))
							target_for_attake = c.transform.root;
					}
				}
			}
		}
		else
		{
			foreach(Collider c in Physics.OverlapSphere(transform.position, 50))
			{
				if(c.transform.root.GetInstanceID() != transform.GetInstanceID() && c.transform.root.GetComponent<AIChar>() && c.transform.root.GetComponent<AIChar>().Fighting_mode_ai)
				{
					FigthingOn();
					
				}
			}
			// Arriving within 1 unit clears the destination, so a new waypoint is picked in the
			// same tick.
			if((target_pos - transform.position).magnitude < 1)
				target_pos = Vector3.zero;
			if(target_pos == Vector3.zero)
			{
				// Straight ahead is tried first, then up to 10 random directions at 20% to 100% of
				// the distance. If every try fails, target_pos stays zero and the search repeats
				// next tick.
				target_pos = GetWayPoint(transform.forward, new_target_dist);
				int i = 0;
				while(target_pos == Vector3.zero && i<10)
				{
					i++;
					target_pos = GetWayPoint(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized, new_target_dist*Random.Range(0.2f, 1f));
				}
			}
		}
	}

	/// <summary>
	/// Returns zero when the path 1 unit above the character is blocked within dist. It also
	/// returns zero when the downward ray from the endpoint (starting 1 unit up, length 2) misses,
	/// or hits something whose root is not named "Terrain". So usable ground must lie within 1 unit
	/// above or below the character's current height.
	/// </summary>
	Vector3 GetWayPoint(Vector3 dir, float dist = 10)
	{
		if(Physics.Raycast(transform.position + Vector3.up, dir, dist))
		{
			return Vector3.zero;
		}
		else
		{
			RaycastHit hit;
			if(Physics.Raycast(transform.position + Vector3.up + dir*dist, Vector3.down, out hit, 2))
			{
				if(hit.collider.transform.root.name == "Terrain")
				{
					return hit.point;
				}
				else
					return Vector3.zero;
					
			}
			else
				return Vector3.zero;
		}
	}
}
