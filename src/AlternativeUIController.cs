using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;

public class AlternativeUIController : MonoBehaviour {
	private ThirdPersonCharacter m_Character;   // A reference to the ThirdPersonCharacter on the object
	private Transform m_Cam;                  // A reference to the main camera in the scenes transform
	private Vector3 m_CamForward;             // The current forward direction of the camera
	private Vector3 m_Move;
	private bool m_Jump;  

	void Start () {

		// get the transform of the main camera
		if (Camera.main != null)
		{
			m_Cam = Camera.main.transform;
		}
		else
		{
			Debug.LogWarning(
				"Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
		}

		// get the third person character
		m_Character = GetComponent<ThirdPersonCharacter>();
	}
	
	void FixedUpdate () {
        float v = 0f;
        if (Input.GetMouseButton(0))
        {
            v = 1f;
        }

        float h = 0f;
        if (Mathf.Abs(Input.acceleration.x) > 0.3f)
        {
            h = Input.acceleration.x;
        }

		// calculate move direction to pass to character
		if (m_Cam != null)
		{
			// calculate camera relative direction to move:
			m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
			m_Move = v*m_CamForward + h*m_Cam.right;
		}
		else
		{
			// we use world-relative directions in the case of no main camera
			m_Move = v*Vector3.forward + h*Vector3.right;
		}

		// pass all parameters to the character control script
		m_Character.Move(m_Move, false, false);
	}
}
