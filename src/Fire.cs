/*
 * A burning area that lives for lifeTime seconds and damages every IFire object inside its
 * trigger. It spreads copies of itself onto objects with no fire resistance.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour
{
    /// <summary>
    ///     Наносимый урон
    /// </summary>
    public float damage;

    /// <summary>
    ///     Время жизни
    /// </summary>
    public float lifeTime;

    private float currentLifeTime;

    private void Start()
    {
    }

    private void Update()
    {
        currentLifeTime += Time.deltaTime;

        // The fire is destroyed on the first frame in which accumulated time exceeds lifeTime.
        if (lifeTime < currentLifeTime)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<IFire>() != null)
        {
            // Damage is dealt on each OnTriggerStay call, that is, on each physics step, and is
            // not scaled by time.
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);

            //Прилипание огня 
            if (other.gameObject.GetComponent<IFire>().FireResistance <= 0f &&
                other.transform.GetComponentsInChildren<Fire>().Length == 0)
            {
                // A copy is attached only if the target's resistance is 0 or less and no Fire
                // already sits under it, which keeps one fire per object. The copy sits at the
                // target's origin.
                GameObject fire = Instantiate(gameObject, Vector3.zero, new Quaternion(0, 0, 0, 0));
                fire.transform.SetParent(other.gameObject.transform);
                fire.transform.localPosition = Vector3.zero;
            }
        }
    }
}
