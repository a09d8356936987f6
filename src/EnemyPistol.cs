/*
 * Hitscan pistol that fires while the root Animator's KickHand bool is true, at most once per 0.5
 * seconds. Each shot restarts the audio, shows the fire object for 0.1 seconds and casts 100 units
 * along -right. A CharLife root that is hit takes 50 damage and gets a blood effect, any hit
 * rigidbody is pushed, and sparks mark any other hit.
 */
using UnityEngine;

public class EnemyPistol : MonoBehaviour 
{
	public Transform fire;
	public Transform sparks;
	public Transform blood;
	private float t1;
	private float intr = 0.5f;

	private AudioSource aud;
	private Animator antr;
	
	void Start() 
	{
		antr = transform.root.GetComponent<Animator> ();
		aud = GetComponent<AudioSource> ();
	}

	private bool is_on;
	void Update() 
	{
		Switch (antr.GetBool ("KickHand"));
		// The timer keeps counting while the pistol is off, so the first shot after switching on
		// can come at once.
		t1 += Time.deltaTime;

		if (!is_on)
			return;

		if (t1 > intr) 
        {
			t1 = 0;
			aud.Stop();
			aud.Play();
			fire.gameObject.SetActive (true);
			Invoke ("FireOff", 0.1f);

			Transform effect = null;
			RaycastHit hit;
			Vector3 po = transform.position;
			if (transform.root.GetComponent<Rigidbody> ()) {
				// The origin moves back along right by 1 plus a fifth of the root's speed, so at
				// 10 m/s it moves 3 units.
				po-= transform.right+ transform.right*(transform.root.GetComponent<Rigidbody>().velocity.magnitude )/5f;
			}
			Debug.DrawRay(po, -transform.right*100f);
			if (Physics.Raycast(po, -transform.right,out hit,100f)){
				if (hit.rigidbody != null)
                {
					if(hit.rigidbody.transform.root.GetComponent<CharLife>())
					{
						hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(50);
						effect = Instantiate (blood, hit.point, new Quaternion ());
						Destroy(effect.gameObject,0.5f);
					}
					if(hit.rigidbody!=null)hit.rigidbody.AddForce((-transform.right*1).normalized*10000);
					print ("Udar");
				}
				
				if(effect==null)
				{
					effect = Instantiate (sparks, hit.point, new Quaternion ());
					Destroy (effect.gameObject, 0.3f);
				}
			}
		}		
	}

	private void FireOff()
    {
		fire.gameObject.SetActive (false);
	}

	private void Switch(bool bv)
    {
		if (bv == is_on)
			return;

		if (bv)
			On ();
		else
			Off ();
	}
	private void On()
    {
		is_on = true;
	}
	private void Off()
    {
		is_on = false;
	}

	

}
