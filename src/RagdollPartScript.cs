/*
 * Scores impacts between a ragdoll part and anything outside its own hierarchy, spawning a
 * floating score popup at each one.
 */
using UnityEngine;

public class RagdollPartScript : MonoBehaviour {
    public StairDismount mainScript;

    // Use this for initialization
    void Start () {
		
	}
	
    void OnCollisionEnter(Collision collision)
    {
        if (transform.root != collision.transform.root)
        {
            // Only impacts above 4 units/s count. The award is 100 times the rounded speed, so an
            // impact at 6.4 gives 600 points.
            if (collision.relativeVelocity.magnitude > 4)
            {
                int points_win = 100 * Mathf.RoundToInt(collision.relativeVelocity.magnitude);
                print(gameObject.name + " collided with " + collision.gameObject.name + ", giving score " + points_win);

                mainScript.score += points_win; 
                //update score counter
                GameObject popupScoreText = Instantiate(mainScript.scoreTextTemplate);
                popupScoreText.GetComponent<TextMesh>().text = points_win.ToString();
                popupScoreText.transform.position = transform.position;
                // The popup starts 1 unit above the part, along the popup's own local up.
                popupScoreText.transform.Translate(0, 1, 0);
            }
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
