/*
 * Makes a Light flicker by setting its intensity each frame between baseIntensity minus
 * flickerIntensity and baseIntensity.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {

    float baseIntensity;
	
	public bool flicker = true;

    public float flickerIntensity = 0.5f;
    private Light lightComp;

    // Use this for initialization
    void Awake () {
        lightComp = gameObject.GetComponent<Light>();
        baseIntensity = lightComp.intensity;
    }
	
	// Update is called once per frame
	void Update () {
        if (flicker)
        {
			
            // Sampling Perlin noise at a new random x every frame gives jumpy rather than smooth
            // values. With base 2, flicker 0.5 and noise 0.4, the intensity is 1.7.
            float realFlicker = Mathf.PerlinNoise(Random.Range(0.0f, 1000.0f), Time.time);
            lightComp.intensity = Mathf.Lerp(baseIntensity - flickerIntensity, baseIntensity, realFlicker);
        }
    }
}
