/*
 * Moves a character that flees from the player hero, and spawns numberOfDefenders AICharacter
 * objects around itself in Start. Each physics step it walks toward target_pos. Once per second it
 * clears target_pos on arrival and, when there is no destination and the hero is closer than
 * scareDistance, orders every defender to attack the hero. It then flees to a waypoint directly
 * away from the hero, falling back to up to 10 random directions. Start reads CharParameters.inst,
 * so that instance must exist first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIPresidentController : MonoBehaviour
{
	//-------------Переменные пользователя--------------------
	
	Transform mainHero;

	public GameObject defenderPrefab;
	public int numberOfDefenders;

	/// <summary>
	/// Filled once in InstantiateDefenders; an entry is null when the prefab has no AICharacter.
	/// </summary>
	List<AICharacter> defendersAIs;

	public float scareDistance;

    //-------------------------------------------------------

	float t1;

	float interval = 1;
	float speed = 0.3f;

	float new_target_dist = 25;

	public UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter character {get; private set;}

	Vector3 target_pos;

	public bool Fighting_mode_ai {get{return fighting_mode_ai;}}
	public bool fighting_mode_ai;
	public Transform target_for_attake;
	
	// Use this for initialization
	void Start ()
	{
		speed = 0.3f;
		
		character = GetComponent<ThirdPersonCharacter>();
		target_pos = Vector3.zero;


		t1 = interval * Random.value;

		mainHero = CharParameters.inst.gameObject.transform;

		InstantiateDefenders();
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
		// Without a character only movement is skipped; the decision timer below still runs.
		if (character)
		{
			if (target_pos != Vector3.zero)
			{
				
				Vector3 dir = target_pos - transform.position;
				dir.y = 0;
				
				if(dir.magnitude < 1.5f)
				{
					// With speed 0.3 the move is 0.9 while far away and 0.45 within 1.5 units.
					character.Move(dir.normalized*speed*1.5f, false, false);
				}
				else
				{
					character.Move(dir.normalized*speed*3, false, false);
				}
			}
			else
			{
				character.Move(Vector3.zero, false, false);
			}
		}
		
		t1 += Time.fixedDeltaTime;
		if(t1 < interval)
		{
			return;
		}
		t1 = 0;
		
		if((target_pos - transform.position).magnitude < 1)
			target_pos = Vector3.zero;
		
		// A new flight is decided only when no destination is left, so a running flight is never
		// redirected.
		if(target_pos == Vector3.zero)
		{
			if((mainHero.transform.position - transform.position).magnitude < scareDistance)
			{
				
				SetAttackForDefenders();
				
				// The away-from-hero direction is not flattened, so a height difference tilts it.
				target_pos = GetWayPoint((-mainHero.transform.position + transform.position).normalized, new_target_dist);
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
	/// Same test as in AIChar: a clear path 1 unit up, and ground whose root is named "Terrain"
	/// within 2 units below the raised endpoint.
	/// </summary>
	Vector3 GetWayPoint(Vector3 dir, float dist = 20)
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
	void SetAttackForDefenders()
	{
		foreach(AICharacter d in defendersAIs)
		{
			d.Attack(mainHero);
		}
	}

	void InstantiateDefenders()
	{
		defendersAIs = new List<AICharacter>();
		for(int i = 0; i< numberOfDefenders; i++)
		{
			// The int overload of Random.Range excludes the upper bound, so each offset is a whole
			// number from -5 to 4.
			Vector3 spawnPos = transform.position + new Vector3(Random.Range(-5, 5), 0, Random.Range(-5, 5));
			GameObject def = Instantiate(defenderPrefab, spawnPos, new Quaternion());
			defendersAIs.Add(def.GetComponent<AICharacter>());
		}
	}
}
