/*
 * Rocket counterpart of the pistol controller, with the same KickHand trigger, timer and ray
 * origin offset. It differs in its 2-second interval and its use of the rocket inventory, and it
 * only spawns an explosion prefab at the hit point, applying no damage or force here.
 */
using UnityEngine;

public class RocketGunController : MonoBehaviour {
    public Transform fire;//выбросы пламени
    public Transform sparks;//искры
    public Transform blood;//брызги крови
    public Transform vzriv;//взрыв

    float t1;//таймер выстрела

    AudioSource aud;
    Animator antr;
    bool is_on;
    float intr = 2;//интервал выстрела в секундах
                     // Use this for initialization
    void Start()
    {
        antr = transform.root.GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Overwrites PatronsText.patronsCount with the rocket count every frame, as the pistol
        // does with its own.
        PatronsText.patronsCount = CharParameters.inst.InventarPatronsRockets;

        Switch(antr.GetBool("KickHand"));

        t1 += Time.deltaTime;
        if (!is_on)
        {
            return;
        }
        // With intr at 2, holding KickHand fires at most one rocket every two seconds. The timer
        // is reset before the ammo check, so an empty launcher retries each interval.
        if (t1 > intr)
        {//прошел интервал между выстрелами
            t1 = 0;
            if (CharParameters.inst.InventarPatronsRockets <= 0)
            { return; }
            CharParameters.inst.InventarPatronsRockets--;

            aud.Stop();//Звук остановки
            aud.Play();//Воспроизвести звук1

            fire.gameObject.SetActive(true);//Включить пламя
            Invoke("FireOff", .1f);//отключить пламя

            RaycastHit hit;
            var _pos_ray = transform.position;

            if (transform.root.GetComponent<Rigidbody>())
            {// смещение на скорость
                _pos_ray -= transform.right + transform.right * transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5;
            }

            Debug.DrawRay(_pos_ray, -transform.right * 100);
            // Nothing spawns on a miss within 100 units, and the explosion is spawned with
            // identity rotation.
            if (Physics.Raycast(_pos_ray, -transform.right, out hit, 100))
            {//Попали в препятствие

                Instantiate(vzriv, hit.point, new Quaternion());//Создаем взрыв
            }
        }
    }

    void FireOff()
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
