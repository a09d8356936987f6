/*
 * Floats a score popup upward at 1 unit per second while fading its white text linearly to
 * transparent over fadeTime, then destroys it.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour {
    private float startTime;

    public float fadeTime = 1.0f;
    void Start()
    {
        startTime = Time.time;
    }
	// Update is called once per frame
	void Update () {
        transform.Translate(0, Time.deltaTime * 1, 0);
        // With fadeTime at 1, alpha is 0.5 after half a second and reaches 0 at one second.
        float alpha = 1 - (Time.time - startTime) / fadeTime;
        GetComponent<TextMesh>().color = new Color(1, 1, 1, alpha);

        if (alpha <=0)
        {
            Destroy(gameObject);
        }
    }
}
