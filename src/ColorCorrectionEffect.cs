/*
 * A post-processing effect that passes the camera image through the base class's material after
 * giving that material textureRamp as _RampTex.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Color Correction (Ramp)")]
[ExecuteInEditMode]
public class ColorCorrectionEffect : ImageEffectBase {
	public Texture  textureRamp;

	void OnRenderImage ( RenderTexture source,   RenderTexture destination  ){
		
		material.SetTexture("_RampTex",textureRamp);
		Graphics.Blit (source, destination,  material);
	}
}
