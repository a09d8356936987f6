/*
 * Tilts this bone to match flight. While the Animator's FlyMode is set, the bone faces away from
 * the character's velocity, then pitches by currentX and rolls by flyY. Update eases currentX and
 * currentY toward their targets, and LateUpdate applies the pose after animation has run.
 */
using UnityEngine;
using System.Collections;

public class TurnHipsInFlyMode : MonoBehaviour
{
    float currentX = 110;
    float currentY = 180;
    float flyX = 110;
    float flyY = 180;
    Animator antr;
    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter charInst;
    bool onGround = true;
    bool onFly = true;
    float ratioX = 5;
    float needX;
    float needY;
    bool firstFly;

    void Start()
    {
        antr = GetComponentInParent<Animator>();
        charInst = GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
    }

    void Update()
    {
        // Lerp with a factor of deltaTime times 5 closes about 10% of the gap per frame at 50
        // frames per second.
        if (firstFly)
        {
            currentX = Mathf.Lerp(currentX, flyX, Time.deltaTime * ratioX);
            currentY = Mathf.Lerp(currentY, flyY, Time.deltaTime * ratioX);
        }
        else
        {
            currentX = Mathf.Lerp(currentX, needX, Time.deltaTime * ratioX);
            currentY = Mathf.Lerp(currentY, needY, Time.deltaTime * ratioX);
        }
    }

    void LateUpdate()
    {
        if (antr.GetBool("FlyMode"))
        {
            // On re-entering flight, the pose waits 0.1 seconds for SetAirMode to set onFly.
            if (!onFly)
                StartCoroutine(SetAirMode());
            else
            {
                onGround = false;
                if (!firstFly)
                {
                    // Easing starts from the bone's current pitch, so the first flying frame does
                    // not snap.
                    currentX = transform.eulerAngles.x;
                    firstFly = true;
                }
                
		transform.LookAt(transform.position - charInst.velocity, Vector3.up);
		transform.Rotate(new Vector3(currentX, transform.rotation.y, flyY));
            }
        }
        else
        {
            // Out of flight, the bone's world rotation is reset to identity.
            gameObject.transform.rotation = Quaternion.identity;
            onFly = false;
            if (!antr.GetBool("OnGround"))
                StartCoroutine(SetGroundMode());
            if (!onGround && firstFly)
            {
                firstFly = false;
            }
        }
    }

    IEnumerator SetAirMode()
    {
        yield return new WaitForSeconds(0.1f);
        onFly = true;
    }

    IEnumerator SetGroundMode()
    {
        yield return new WaitForSeconds(0.2f);
        onGround = false;
    }
}
