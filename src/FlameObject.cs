/*
 * Models a burnable object. Fire damage first drains fireResistance, which is refilled to
 * maxFireResistance in Start or by RenewFireResistance. Only after that does damage reduce health.
 * Each hit that reaches health reports completion to a BaseQuest on this object or a parent, and
 * the object is destroyed once health drops below zero.
 */
using UnityEngine;


public class FlameObject : MonoBehaviour, IFire {
    [SerializeField]
    float health;
    float fireResistance;
    [SerializeField]
    float maxFireResistance;

    public float MaxFireResistance
    {
        get
        {
            return maxFireResistance;
        }
    }

    public float FireResistance
    {
        get
        {
            return fireResistance;
        }

        set
        {
            fireResistance = value;
        }
    }

    // Use this for initialization
    void Start () {
        RenewFireResistance();
    }
	
    public void DealFireDamage(float damage)
    {
        // Excess damage is not carried over: with resistance 1 and damage 5, resistance becomes -4
        // and health is untouched this hit.
        if (fireResistance > 0)
            fireResistance -= damage;
        else
        {
            health -= damage;
            // Needs a BaseQuest on this object or one of its parents.
            GetComponentInParent<BaseQuest>().Completed(true);
            if (health < 0)
                Destroy(gameObject);
        }
    }

    public void RenewFireResistance()
    {
        fireResistance = maxFireResistance;
    }
}
