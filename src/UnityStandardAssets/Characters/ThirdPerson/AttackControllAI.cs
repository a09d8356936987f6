/*
 * Turns on the Animator's MachineGunMode bool every frame, using an Animator cached in Awake.
 */
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AttackControllAI : MonoBehaviour
    {
        private Animator anim;
        private ThirdPersonCharacter linkThirdPersonCharacter;

        void Awake()
        {
            linkThirdPersonCharacter = GetComponent<ThirdPersonCharacter>();
            anim = GetComponent<Animator>();
        }

        void Start()
        {
        
        }

        // Update is called once per frame
        void Update()
        {
            // Setting it each frame undoes any other code that clears this parameter by the next
            // frame.
            anim.SetBool("MachineGunMode", true);
        }
    }
}
