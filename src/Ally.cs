/*
 * Makes an AI companion follow the object tagged Player and, when helping is enabled, join the
 * player's fights. Damage events from NPCEventMaster set _attackTarget, and FixedUpdate keeps the
 * AI attacking that target or, once it is gone, following the player again.
 */
using UnityEngine;

public class Ally : MonoBehaviour
{
  [SerializeField]
  private bool _isHelpingAttack;

  private Transform _ally;
  private AICharacter _ai;
  private UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter _tpc;
  private Transform _attackTarget;

  private void Awake()
  {
    _ai = GetComponent<AICharacter>();
    _tpc = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
  }

  private void Start()
  {
    _ally = GameObject.FindGameObjectWithTag("Player").transform;
  }

  private void FixedUpdate()
  {
    // The attack is re-issued only when the AI's current target differs, so the order is not
    // repeated every physics step.
    if (_attackTarget != null && _ai.AttackTarget != _attackTarget)
    {
      _ai.Attack(_attackTarget);
    }

    // A destroyed target compares equal to null in Unity, so the ally falls back to following.
    if (_attackTarget == null)
    {
      _ai.Follow(_ally);
    }
  }

  private void OnEnable()
  {
    if (NPCEventMaster.Instance != null)
    {
      NPCEventMaster.Instance.OnNPCDamaged += HelpToCharacter;
    }
  }

  private void OnDisable()
  {
    if (NPCEventMaster.Instance != null)
    {
      NPCEventMaster.Instance.OnNPCDamaged -= HelpToCharacter;
    }
  }

  /// <summary>
  /// Handles two cases: if the player is hurt, the ally attacks the damager unless it is the ally
  /// itself; if the player hurts someone, the ally attacks that victim unless it is the ally.
  /// </summary>
  private void HelpToCharacter(CharLife victum, GameObject damager)
  {
    if(_isHelpingAttack)
    {
      if(victum.Equals(_ally.GetComponent<CharLife>()))
      {
        CharLife c = damager.GetComponentInParent<CharLife>();
        if (c != null && !c.Equals(GetComponent<CharLife>()))
        {
          _ai.Attack(c.transform);
          _attackTarget = c.transform;
        }
      }

      if (damager.GetComponentInParent<CharLife>() != null && damager.GetComponentInParent<CharLife>().Equals(_ally.GetComponent<CharLife>()) && victum != null && !victum.Equals(GetComponent<CharLife>()))
      {
        _ai.Attack(victum.transform);
        _attackTarget = victum.transform;
      }
    }
  }
}
