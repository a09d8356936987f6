/*
 * Fires a hitscan gun while the root Animator's "KickHand" bool is true, spending one rifle round
 * from CharParameters per shot and publishing the remaining count to PatronsText every frame.
 * Turning the gun on or off also enables or disables the root's SpineRotate.
 */
using UnityEngine;
public class MachineGunController : MonoBehaviour {

    public Transform fire, sparks, blood;
    float t1 = 0, intrv = 0.1f;
    AudioSource aud;
    Animator antr;
    bool isOn = false;

    void Start()
    {
        antr = transform.root.GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
    }

    void Update()
    {
        PatronsText.patronsCount = CharParameters.inst.InventarPatronsVintovka;
        Switch(antr.GetBool("KickHand"));
        if (!isOn) return;
        t1 += Time.deltaTime;
        // t1 is reset before the ammo check, so with no rounds left the gun stays silent and tries
        // again after the next interval.
        if(t1>intrv)
        {
            t1 = 0f;
            if (CharParameters.inst.InventarPatronsVintovka <= 0) return;
            CharParameters.inst.InventarPatronsVintovka--;
            // Stopping before playing restarts the clip on every shot instead of letting it run
            // on.
            aud.Stop();
            aud.Play();
            fire.gameObject.SetActive(true);
            // The muzzle flash is shown for 0.1 s and then hidden by FireOff.
            Invoke("FireOff", 0.1f);
            Transform curObjSpark = null;
            RaycastHit hit;
            Vector3 v = transform.position;
            if (transform.root.GetComponent<Rigidbody>())
                v = v - transform.right - (transform.right * (transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5));
            Debug.DrawRay(v, -transform.right * 100);
            if (Physics.Raycast(v, -transform.right, out hit, 100f))
            {
                if (hit.rigidbody != null)
                {
                    // A body whose root has CharLife takes 50 damage and shows blood for 0.5 s;
                    // any hit rigidbody is pushed along the firing direction with a force of
                    // 10000.
                    if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                    {
                        hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(50, gameObject, 1f);
                        curObjSpark = Instantiate(blood, hit.point, new Quaternion());
                        Destroy(curObjSpark.gameObject, 0.5f);
                    }

                    
                    if (hit.rigidbody == null)
                        Physics.Raycast(v, -transform.right, out hit, 101f);
                    if (hit.rigidbody != null)
                    {
                        hit.rigidbody.AddForce((-transform.right * 1f).normalized * 10000f);
                    }
                    print("Udar");
                }
                // Sparks appear only when no blood effect was spawned for this shot.
                if (curObjSpark == null)
                {
                    curObjSpark = Instantiate(sparks, hit.point, new Quaternion());
                    Destroy(curObjSpark.gameObject, 0.3f);
                }
            }
        }
    }

    void FireOff()
    {
        fire.gameObject.SetActive(false);
    }

    void Switch(bool bv)
    {
        // Acts only when the animator state changes, so On and Off are not called every frame.
        if (bv == isOn) return;
        if (bv)
            On();
        else
            Off();
    }

    void On()
    {
        isOn = true;
        transform.root.GetComponentInChildren<SpineRotate>().enabled = true;
    }
    void Off()
    {
        isOn = false;
        transform.root.GetComponentInChildren<SpineRotate>().enabled = false;
    }
}
