/*
 * Drives an NPC through a state machine that runs in FixedUpdate: wandering, following, attacking
 * with melee or ranged weapons, fleeing, and pulling a driver out of a car. The public behaviour
 * methods and the damage and car events all go through ChangeState, which records the previous
 * state and clears the attack target for any state other than Attack. Movement is a scaled
 * direction passed to the ThirdPersonCharacter's Move, and attacks use its Attake and StopAttake
 * calls. Events come from the NPCEventMaster and CarEnterBtn singletons; handlers are added in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;


using System;
/// <summary>
/// AI character.
/// </summary>
public class AICharacter : MonoBehaviour
{


    /// <summary>
    /// Compared with an attacking AI's fraction so that damage from the same fraction is ignored,
    /// and StandartNPC members sometimes flee instead of fighting back.
    /// </summary>
    [SerializeField]
    private NPCFraction fraction;
    //Current state in which character is
    private AICharacterState currentState;

    /// <summary>
    /// State to return to when Attack loses its target or Escape gets far enough away; ChangeState
    /// updates it only on a real change of state.
    /// </summary>
    private AICharacterState previousState;

    //State in which character start working after initialisation
    [SerializeField]
    private AICharacterState startingState;
    //All base parameters such as speed, visionRadius, etc
    [Header("Base Parameters")]
    public float runSpeed;
    public float walkSpeed;
    public float visionRadius;
    public float attackDelay;
    /// <summary>
    /// Counts up in FixedUpdate while attacking and is reset to zero after each attack, so attacks
    /// are spaced at least attackDelay seconds apart.
    /// </summary>
    private float attackTimer;
    public float meleeAttackDistance;
    public float rangeAttackDistance;
    public float escapeDistance;
    private float distanceToTarget;

    //Target for attack
    private Transform attackTarget;
    //Target for following (can be object or position)
    private Transform followTarget;
    /// <summary>
    /// Vector3.zero means there is no waypoint yet; the Neutral and Escape states pick a new one
    /// whenever they see it.
    /// </summary>
    private Vector3 followPoint;

    //Character's transform
    private Transform tform;
    //Patrol points for patrol movement
    private Transform[] patrolPoints;
    private ThirdPersonCharacter tpc;
    private CharLife charLife;
    private RagdollHelper ragdoll;

    //Main AI coroutine
    private Coroutine aiCoroutine;

    /// <summary>
    /// Half-width of the random horizontal spread added to the ranged aim point, so shots land
    /// within ±2 units on x and z.
    /// </summary>
    private const float _aimAccurancy = 2;
    /// <summary>
    /// Time spent within 4 units of a slow car in the GetOutFromCar state; the driver is pulled out
    /// once it reaches getoutDelay.
    /// </summary>
    private float getoutTimer = 0;
    private float getoutDelay = 3;
    public AICharacter()
    {

    }
    public AICharacterState CurrentState
    {
        get
        {
            return currentState;
        }
    }
    public Transform AttackTarget
    {
        get
        {
            return attackTarget;
        }
    }
    /// <summary>
    /// Needs both the cooldown to have elapsed and stamina above 0.1, the same threshold at which
    /// FixedUpdate freezes the character.
    /// </summary>
    private bool canAttack
    {
        get
        {
            return attackTimer >= attackDelay && tpc.staminaParam>0.1f;
        }
    }
    /// <summary>
    /// Has weapon in hands
    /// </summary>
    /// <returns><c>true</c>, if weapon was hassed, <c>false</c> otherwise.</returns>
    private bool HasWeapon
    {
        get
        {
            return tpc.currentWeapon != null;
        }
    }
    private bool RangedWeapon
    {
        get
        {
            // True only when the current weapon is a RangedWeapon; a null weapon counts as melee.
            return (tpc.currentWeapon as RangedWeapon) != null;
        }
    }

    /// <summary>
    /// Sets the state field directly, so when Start later calls ChangeState with the same value,
    /// previousState is left unchanged.
    /// </summary>
    private void Awake()
    {
        currentState = startingState;
        InitComponents();

    }
    private void InitComponents()
    {
        tpc = GetComponent<ThirdPersonCharacter>();
        charLife = GetComponent<CharLife>();
        tform = transform;
        ragdoll = GetComponent<RagdollHelper>();
    }
    private void Start()
    {
        SubscribeOnEvents();


        // Runs after the events are hooked up, so any reset of the attack target or ranged fire
        // done in ChangeState happens once the components exist.
        ChangeState(startingState);
    }
    private void OnDestroy()
    {
        UnsubscribeFromEvents();
    }
    private void Update()
    {
        
    }
    private void FixedUpdate()
    {
        // When stamina is exhausted, the character stands still and stops attacking, and the whole
        // state step is skipped, including the attack cooldown.
        if (tpc.staminaParam<0.1f)
        {
            tpc.Move(Vector3.zero, false, false);
            tpc.Attake(0);
            return;
        }
        switch (currentState)
        {
            case AICharacterState.None:
                break;
            case AICharacterState.Neutral:
                // With no waypoint, a random horizontal direction is tried; GetWayPoint returns
                // zero if that way is blocked, so the attempt repeats on the next step.
                if (followPoint == Vector3.zero)
                {
                    Vector3 dir = UnityEngine.Random.insideUnitSphere;
                    dir.y = 0;
                    followPoint = GetWayPoint(dir.normalized);
                }
                else if ((tform.position - followPoint).magnitude < 1f)
                {
                    // Once within 1 unit of the waypoint, the next one is taken 10 units straight
                    // ahead, so wandering keeps mostly one heading.
                    followPoint = GetWayPoint(tform.forward);
                }
                MoveToPoint(followPoint, walkSpeed);
                break;
            case AICharacterState.Patrol:
                if (patrolPoints.Length > 0)
                {

                }
                break;
            case AICharacterState.Follow:
                if (followTarget)
                {
                    MoveToPoint(followTarget.position,walkSpeed);
                }
                else
                {
                    MoveToPoint(followPoint, walkSpeed);
                }
                break;
            case AICharacterState.Attack:
                if (attackTarget == null)
                {
                    // A ranged weapon keeps firing until told to stop, so it is stopped before
                    // returning to the previous state.
                    if (RangedWeapon)
                    {
                        tpc.StopAttake();
                    }
					// Returning to the previous state also clears the attack target unless that
					// state was Attack.
					ChangeState(previousState);
                    return;
                }
                // The timer only grows until it reaches attackDelay, which keeps it from growing
                // without bound during long idle periods.
                if (attackTimer < attackDelay)
                {
                    attackTimer += Time.fixedDeltaTime;
                }

                distanceToTarget = Vector3.Distance(tform.position, attackTarget.position);
                if (!RangedWeapon)
                {
                    if (distanceToTarget <= meleeAttackDistance)
                    {
                        // A small speed of 0.2 moves the character slowly toward the target while
                        // it is in melee range, instead of running.
                        MoveToPoint(attackTarget.position, 0.2f);
                        if (canAttack)
                        {
                            tpc.Attake(1);
                            attackTimer = 0f;

                        }else
                        {
                            tpc.Attake(0);
                        }
                    }
                    else
                    {
                        MoveToPoint(attackTarget.position, runSpeed);

                    }
                }
                else
                {
                    if (distanceToTarget <= rangeAttackDistance)
                    {
                        MoveToPoint(attackTarget.position, 0.2f);
                        if (canAttack)
                        {
                            // The aim point is one unit above the target plus a random offset of
                            // up to ±2 on x and z; for example, a target at (10,0,0) could be
                            // aimed at (11.5,1,-0.7).
                            tpc.AimTargetPos = attackTarget.position + Vector3.up + Vector3.right * UnityEngine.Random.Range(-_aimAccurancy, _aimAccurancy) + Vector3.forward * UnityEngine.Random.Range(-_aimAccurancy, _aimAccurancy);
                            tpc.Attake();
							attackTimer = 0f;
                        }
                    }
                    else
                    {
                        tpc.StopAttake();
                        MoveToPoint(attackTarget.position, runSpeed);
                    }
                }
                break;
            case AICharacterState.GetOutFromCar:
                if (followTarget==null)return;
                distanceToTarget = Vector3.Distance(tform.position, followTarget.position);
                // If the player is no longer in a car, pulling them out is dropped and the NPC
                // attacks the player directly.
                if (!CarEnterBtn.inst.inCar)Attack(CharParameters.inst.transform);
                if (distanceToTarget <= 4)
                {
                    if (getoutTimer<getoutDelay)
                    {
                        getoutTimer += Time.fixedDeltaTime;
                    }
                    if (!ragdoll.ragdolled)
                    {
                        // The driver is pulled out only when the car moves slower than 5, the NPC
                        // is not ragdolled, and it has waited near the car for getoutDelay (3 s).
                        if (followTarget.GetComponent<Rigidbody>().velocity.magnitude<5 && getoutTimer>=getoutDelay)
                        {
                            // Invokes the car button's click for the player, marks the player as
                            // not standable, then switches to attacking them and resets the wait.
                            CarEnterBtn.inst.OnClick();
							CharParameters.inst.GetComponent<ThirdPersonCharacter>().SetIsStandable(false);
                            Attack(CharParameters.inst.transform);
							getoutTimer = 0;
                        }
                    }

                }
                else
                {
                	// Leaving the 4-unit radius restarts the wait, so the 3 seconds must be spent
                	// continuously near the car.
                	getoutTimer = 0;
                    MoveToPoint(followTarget.position, runSpeed);
                }
                break;
            case AICharacterState.Escape:
                if (attackTarget == null) return;
                distanceToTarget = Vector3.Distance(tform.position, attackTarget.position);
                // The NPC flees along random waypoints at run speed while closer than
                // escapeDistance, and goes back to its previous state once outside it.
                if (distanceToTarget < escapeDistance)
                {
                    if (followPoint == Vector3.zero)
                    {
                        Vector3 dir = UnityEngine.Random.insideUnitSphere;
                        dir.y = 0;
                        followPoint = GetWayPoint(dir.normalized);
                    }
                    else if ((tform.position - followPoint).magnitude < 1f)
                    {
                        followPoint = GetWayPoint(tform.forward);
                    }
                    MoveToPoint(followPoint, runSpeed);
                }
                else
                {
                    ChangeState(previousState);
                }
                break;
        }
    }

    /// <summary>
    /// Only the direction to the point is used; the speed sets the magnitude of the move vector, so
    /// a point very close by still gives a full-speed step.
    /// </summary>
    private void MoveToPoint(Vector3 point, float speed)
    {
        Vector3 path = point - tform.position;
        tpc.Move(path.normalized * speed, false, false);
    }
    private void SubscribeOnEvents()
    {
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        if (CarEnterBtn.inst != null){
			CarEnterBtn.inst.OnGetInTheCar.AddListener(OnGetInCar);
        	CarEnterBtn.inst.OnGetOutTheCar.AddListener(OnGetOutFromCar);
        }
    }
    private void UnsubscribeFromEvents()
    {
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        }
		if (CarEnterBtn.inst != null)
		{
			CarEnterBtn.inst.OnGetInTheCar.RemoveListener(OnGetInCar);
			CarEnterBtn.inst.OnGetOutTheCar.RemoveListener(OnGetOutFromCar);
		}
    }
    private void OnGetOutFromCar(CharLife charLife,CarLife carLife)
    {
        // Reacts only when the player leaves a car while this NPC is already attacking or trying
        // to pull them out.
        if (currentState == AICharacterState.Attack || currentState == AICharacterState.GetOutFromCar)
        {
            if (charLife == CharParameters.inst.clf)
            {
                Attack(charLife.transform);
            }
        }
    }
    private void OnGetInCar(CharLife charLife, CarLife carLife)
    {
        // If the player gets into a car during an attack, the NPC switches to pulling them out of
        // that car and the get-out wait starts again.
        if (currentState == AICharacterState.Attack)
        {
            if (charLife == CharParameters.inst.clf)
            {
                GetOutFromCar(carLife.GetComponent<RCC_CarControllerV3>());
                getoutTimer = 0;
            }
        }
    }
    private void OnNPCDied(CharLife charLife)
    {

    }
    /// <summary>
    /// The source's components decide the reaction: a character, a car or a weapon. Several of the
    /// checks below can match, and each calls ChangeState, so the last match decides the final
    /// state and target.
    /// </summary>
    private void OnNPCDamaged(CharLife charLife,GameObject source)
    {
        CharLife targetClf = source.GetComponent<CharLife>();
        AICharacter ai = source.GetComponent<AICharacter>();
        CarLife cLife = source.GetComponentInParent<CarLife>();
        RCC_CarControllerV3 ccv3 = source.GetComponentInParent<RCC_CarControllerV3>();
		Weapon weapon = source.GetComponent<Weapon>();


		//ignore if attacker is of the same fraction
		if (ai && this.fraction==ai.fraction)return;
        //ignore hitting myself
		if (source.GetComponentInParent<CharLife>() == this.charLife)return;
		


		//if I am damaged
        if (charLife==this.charLife)
		{
            // The attacker is a character; a StandartNPC attacks back 90% of the time (random
            // value above 0.1) and flees otherwise, while other fractions always attack.
            if (targetClf)
            {
				if (fraction == NPCFraction.StandartNPC)
				{
					if (UnityEngine.Random.Range(0f, 1f) > 0.1f)
					{
						Attack(targetClf.transform);
					}else
					{
						Escape(targetClf.transform);
					}
				} else Attack(targetClf.transform);
            }
            if (cLife)
            {
			    // Only cars not driven by AI are answered: a ranged NPC shoots at the car, a melee
			    // NPC tries to pull the driver out.
			    if (!ccv3.AIController)
			    {
                            if (RangedWeapon)
                            {
                                Attack(cLife.transform);
                            }else
                            {
			        	        GetOutFromCar(ccv3);
                            }
			    }
            }

			// Damage from a weapon is traced to the CharLife that holds it, and that owner is
			// attacked unless it is this character.
			if (weapon)
			{
				CharLife clf = weapon.GetComponentInParent<CharLife>();
				if (clf)
				{
					if (this.charLife != clf)
					{
						Attack(clf.transform);
					}
				}
			}
			//if someone else was damaged
		}else
		{
			// Damage done to someone else gets a reaction only if its source is within
			// visionRadius.
			distanceToTarget = Vector3.Distance(tform.position, source.transform.position);
			if (distanceToTarget <= visionRadius)
			{
				if (targetClf)
				{
					
					Attack(targetClf.transform);
				}
				// Here an AI-driven car makes a melee NPC flee, unlike the case where the NPC
				// itself is hit.
				if (cLife)
				{
					if (RangedWeapon)
					{
						Attack(cLife.transform);
					}else
					if (ccv3.AIController)
					{
						Escape(cLife.transform);
					}else
					{
						GetOutFromCar(ccv3);
					}
				}
				if (weapon)
				{
					CharLife clf = weapon.GetComponentInParent<CharLife>();
					if (clf)
					{
						if (charLife != clf)
						{
							Attack(clf.transform);
						}
					}
				}
			}
		}
    }
	#region Changing behaviours
	public void Stop()
    {
        ChangeState(AICharacterState.None);
    }
    public void Walk()
    {
        followPoint = Vector3.zero;
        ChangeState(AICharacterState.Neutral);
    }
    /// <summary>
    /// The target is set before ChangeState because entering Attack is the one case where
    /// ChangeState keeps the target.
    /// </summary>
    public void Attack(Transform target)
    {
        attackTarget = target;
        ChangeState(AICharacterState.Attack);
    }
    public void Follow(Transform target)
    {
        followPoint = Vector3.zero;
        followTarget = target;
        ChangeState(AICharacterState.Follow);
    }
    public void Follow(Vector3 point)
    {
        followPoint = point;
        ChangeState(AICharacterState.Follow);
    }
    public void Patrol(Transform[] points)
    {
        followPoint = Vector3.zero;
        patrolPoints = points;
        ChangeState(AICharacterState.Patrol);
    }
    public void GetOutFromCar(RCC_CarControllerV3 target)
    {
		followTarget= target.transform;
		ChangeState(AICharacterState.GetOutFromCar);
    }
	public void Escape(Transform target)
	{
		followPoint = Vector3.zero;
		ChangeState(AICharacterState.Escape);
		// Set after ChangeState because ChangeState clears attackTarget for any state other than
		// Attack; Escape needs it to measure the flee distance.
		attackTarget = target;
	}
	#endregion
	private void ChangeState(AICharacterState state)
    {
        // Re-entering the same state, such as retargeting an attack, keeps the earlier
        // previousState; for example Neutral → Attack → Attack still returns to Neutral.
        if (currentState != state)
        {
            previousState = currentState;
        }
        // Leaving Attack clears the target and stops ranged fire, so no state but Attack keeps a
        // target set here.
        if (state != AICharacterState.Attack)
        {
            attackTarget = null;
            if (RangedWeapon)
            {
                tpc.StopAttake();
            }
        }
        currentState = state;

        switch (currentState)
        {
            case AICharacterState.None:
                break;
            case AICharacterState.Neutral:
                break;
            case AICharacterState.Patrol:
                break;
            case AICharacterState.Follow:
                break;
            case AICharacterState.Attack:
                break;
            case AICharacterState.GetOutFromCar:
                break;
            case AICharacterState.Escape:
                break;
        }

    }
    /// <summary>
    /// Returns a ground point dist units away in dir, or Vector3.zero if it fails; callers treat
    /// zero as "no waypoint".
    /// </summary>
    private Vector3 GetWayPoint(Vector3 dir,float dist=10f)
    {
        // A ray starting one unit above the feet fails if anything lies within dist along the
        // direction.
        if (Physics.Raycast(tform.position + Vector3.up, dir, dist))
        {
            return Vector3.zero;
        }
        RaycastHit hit;
        // A 2-unit downward ray from the far end must hit a collider whose root object is named
        // "Terrain"; e.g. from (0,0,0) with dir (1,0,0) it checks from (10,1,0) down to y = -1.
        if (Physics.Raycast(tform.position + Vector3.up + dir * dist, Vector3.down, out hit, 2f) && hit.collider.transform.root.name == "Terrain")
        {

            return hit.point;

        }
		return Vector3.zero;
    }
}
