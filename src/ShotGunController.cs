/*
 * Fires the shotgun while the root Animator's KickHand flag is set, at most once every half
 * second. Each shot uses one shotgun shell from CharParameters, plays the sound, flashes the
 * muzzle object for 0.1 s and casts five rays in a narrow fan along the object's negative right
 * axis. Rays that hit a body with CharLife deal damage and spawn blood. Any hit rigidbody is
 * pushed, and other hits spawn sparks.
 */
using UnityEngine;


public class ShotGunController : MonoBehaviour {

    public Transform fire;
    public Transform sparks;
    public Transform blood;
    /// <summary>
    /// Keeps growing while the gun is not firing, so the first shot after KickHand turns on happens
    /// at once if the interval has already passed.
    /// </summary>
    float t1 = 0.0f; // Подсчет времени в секундах
    AudioSource aud;
    Animator antr;
    float intr = 0.5f; // Количество секунд, после которых происходит залп
    bool is_on =false;
        
    void Start () {
        antr = transform.root.GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
    }

    void FireOff()
    {
        fire.gameObject.SetActive(false);
    }

    void Switch(bool bv)
    {
        if (bv == is_on)
        {
            return;
        }
        if (bv)
        {
            On();
        }
        else {
            Off();
        }
    }

    void On()
    {
        is_on = true;
    }

    void Off()
    {
        is_on = false;
        
    }

    void Update()
    {
        // Publishes the shell count to PatronsText every frame.
        PatronsText.patronsCount = CharParameters.inst.InventarPatronsShotgun;
        Switch(antr.GetBool("KickHand"));
        

        t1 += Time.deltaTime;
        if (!is_on){
            return;
        }

        // Если от последнего залпа прошло больше секунд, чем указано в intr
        if (t1 > intr) {
            // The timer resets before the ammo check, so with no shells each attempt still waits a
            // full interval.
            t1 = 0.0f;
            Vector3 start = transform.position;
            if (transform.root.GetComponent<Rigidbody>())
            {
                // Shifts the origin along the firing direction by 1 + speed/5 units; at a speed of
                // 10 it moves 3 units ahead.
                start -= transform.right + transform.right * transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5.0f; // Начальная точка полета осколков
            }

            if (CharParameters.inst.InventarPatronsShotgun <= 0){
                return;
            }
            CharParameters.inst.InventarPatronsShotgun--;
            aud.Stop();
            aud.Play();
            fire.gameObject.SetActive(true);
            Invoke("FireOff",0.1f);
            Debug.DrawRay(start, -transform.right * 100);
            Drob(start, -transform.right);

            // Side pellets tilt the direction by ±0.05 and ±0.1 along forward. The vectors are not
            // normalised, which Raycast accepts.
            Drob(start, -transform.right + transform.forward * 0.05f);
            Drob(start, -transform.right + transform.forward * 0.1f);
            Drob(start, -transform.right - transform.forward * 0.05f);
            Drob(start, -transform.right - transform.forward * 0.1f);
        }
    }

    /// <summary>
    /// Casts one pellet up to 100 units. trans records whether blood was spawned, and sparks appear
    /// only for hits without it, including rigidbodies whose root has no CharLife.
    /// </summary>
    void Drob(Vector3 start_, Vector3 dir)
    {
        Transform trans = null;
        RaycastHit hit;
        if (Physics.Raycast(start_, dir, out hit, 100))
        {
            if (hit.rigidbody != null)
            {
                if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                {
                    hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(30.0f, gameObject, 0.2f);
                    trans = Instantiate(blood, hit.point, new Quaternion());
                    Destroy(trans.gameObject, 0.5f);
                }
                if (hit.rigidbody != null)   //если в теле есть Rigidbody значит его можно толкануть
                {
                    hit.rigidbody.AddForce((-transform.right * 1).normalized * 10000);
                }
            }

            if (trans == null) // Если наше тело - препятствие, то создаем партиклы в этом месте
            {
                trans = Instantiate(sparks, hit.point, new Quaternion());
                Destroy(trans.gameObject, 0.3f);
            }
        }
    }
}
