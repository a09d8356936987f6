/*
 * Scrolls the arrow material's texture along y by fixedDeltaTime each physics step, resetting to 0
 * once it passes 1; this changes the shared material asset.
 */
using UnityEngine;

public class MaterialMove : MonoBehaviour {
    public Material arrow;
    // Use this for initialization
    void Start ()
    {
        arrow.mainTextureOffset = Vector2.zero;
    }
	
	void FixedUpdate ()
    {
        if (arrow.mainTextureOffset.y > 1f)
        {
            arrow.mainTextureOffset = Vector2.zero;
        }
        else
            arrow.mainTextureOffset = new Vector2(0, arrow.mainTextureOffset.y + Time.fixedDeltaTime);
	}
}
