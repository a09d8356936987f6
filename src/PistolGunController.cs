/*
 * Fires a hitscan pistol while the root Animator's KickHand flag is true, at most once per 0.5
 * seconds and only while CharParameters holds pistol rounds. Each shot plays the sound, flashes
 * the muzzle object for 0.1 seconds and casts a 100-unit ray along -right. A hit damages and
 * pushes the struck rigidbody and leaves blood or sparks.
 */
using UnityEngine;

public class PistolGunController : MonoBehaviour {
    public Transform fire;//выбросы пламени
    public Transform sparks;//искры
    public Transform blood;//брызги крови

    float t1;//таймер выстрела

    AudioSource aud;
    Animator antr;
    bool is_on;
    float intr = .5f;//интервал выстрела в секундах
    // Use this for initialization
    void Start () {
        antr = transform.root.GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the pistol inventory count into PatronsText.patronsCount every frame, even when
        // not firing.
        PatronsText.patronsCount = CharParameters.inst.InventarPatronsPistol;

        Switch(antr.GetBool("KickHand"));

        // The timer keeps running while the gun is off, so after a long pause the first shot fires
        // in the same frame the flag turns on.
        t1 += Time.deltaTime;
        if (!is_on)
        {
            return;
        }
        if (t1>intr)
        {//прошел интервал между выстрелами
            // The timer is reset before the ammo check, so an empty gun still waits a full
            // interval before trying again.
            t1 = 0;
            if (CharParameters.inst.InventarPatronsPistol <= 0)
            { return; }
            CharParameters.inst.InventarPatronsPistol--;

            aud.Stop();//Звук остановки
            aud.Play();//Воспроизвести звук1

            fire.gameObject.SetActive(true);//Включить пламя
            Invoke("FireOff", .1f);//отключить пламя
            Transform spark_instance = null;

            RaycastHit hit;
            var _pos_ray = transform.position;

            if (transform.root.GetComponent<Rigidbody>())
            {// смещение на скорость
                // Moves the ray origin along the firing direction by 1 unit plus a fifth of the
                // root's speed; at 10 units/s it starts 3 units ahead of the gun.
                _pos_ray -= transform.right + transform.right * transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5;
            }

            Debug.DrawRay(_pos_ray, -transform.right * 100);
            if (Physics.Raycast(_pos_ray, -transform.right, out hit,100))
            {//Попали в препятствие

                if (hit.rigidbody!=null)
                {
                    if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                    {
                        // A root with CharLife takes 50 damage and gets a blood effect, and
                        // setting spark_instance here suppresses the sparks below.
                        hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(50,gameObject,.2f);
                        spark_instance = Instantiate(blood, hit.point, new Quaternion());//Создаем брызги крови
                        Destroy(spark_instance.gameObject, 0.5f);
                    }

                    if (hit.rigidbody != null)
                    {
                        // Pushes the hit body with a force of 10000 along the shot direction.
                        hit.rigidbody.AddForce((-transform.right *1).normalized * 10000);
                    }
                    print("Udar");
                }

                if (spark_instance == null)
                {
                    spark_instance = Instantiate(sparks, hit.point, new Quaternion());//Создаем искры
                    Destroy(spark_instance.gameObject, 0.3f);
                }
            }
        }
    }



    void FireOff ()
    {
        fire.gameObject.SetActive(false);
    }

    void Switch(bool bv)
    {
        if (bv == is_on) { return; }
        if (bv) { On(); }
        else { Off(); }
    }

    void On()
    {
        is_on = true;
    }

    void Off()
    {
        is_on = false;
    }

}
