/*
 * Renders the map once at start, using a top-down orthographic camera, into a render texture shown
 * on this RawImage. Each frame after that, the image turns with the camera's yaw, and its pivot
 * moves so the camera's world spot sits at the image's anchored position. Markers read inst and
 * the image's scale.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Create texture mini-map with orthographic camera
/// </summary>
public class MiniMapSpriteController : MonoBehaviour
{
    public Color backColor = new Color(0f, 0.5f, 0f, 1f);//колор (очищения экрана) фона текстуры миникарты
    RenderTexture miniMapTexture; 
    Transform mainCamTransform;
    RectTransform imageRect;
    float miniMapSize = 500;
    public Vector3 snapshotOffset = Vector3.zero; //смещение точки с которой рендерим отн. 0 0 0 - 200px над землей
    [Range(0,3)]
    public int textureQuality = 1;

    public static MiniMapSpriteController inst;

    public RectTransform ImageRect
    {
        get
        {
            return imageRect;
        }
    }

    void Start ()
    {
        mainCamTransform = Camera.main.transform;
        imageRect = this.GetComponent<RectTransform>();

		GameObject camMiniMap = new GameObject("camMiniMap");
        Camera c = camMiniMap.AddComponent<Camera>();
        c.backgroundColor = backColor;
        c.clearFlags = CameraClearFlags.SolidColor;

		// textureQuality 0 to 3 selects 128, 256, 512 or 1024 pixels per side; any other value
		// keeps 512.
		int textureSize = 512;
		switch (textureQuality) 
		{
			case 0: textureSize=128; break;
			case 1: textureSize=256; break;
			case 2: textureSize=512; break;
			case 3: textureSize=1024; break;
		}

		miniMapTexture = new RenderTexture(textureSize, textureSize,  1, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);

		// The camera sits 200 units up, looking straight down. Its orthographic half-height equals
		// the image's half-width, so one world unit covers one image unit at scale 1.
		camMiniMap.transform.position = new Vector3(0,200,0)+snapshotOffset;
        camMiniMap.transform.forward = Vector3.down;

        this.GetComponent<RawImage>().texture = miniMapTexture;
        c.orthographic = true;
        c.orthographicSize = imageRect.rect.width/2;
        c.targetTexture = miniMapTexture;

        // The map is rendered once and the camera is then deactivated, so the map is a fixed
        // snapshot that never shows later movement.
        c.Render();

        camMiniMap.SetActive(false);

        // miniMapSize is the world width of the snapshot, used to turn world positions into pivot
        // fractions.
        miniMapSize = c.orthographicSize * 2;

        // inst is set only after the texture and miniMapSize are ready, so markers that find it
        // get a finished map.
        inst = this;

    }
    void LateUpdate()
    {
        imageRect.eulerAngles = new Vector3(0, 0, mainCamTransform.eulerAngles.y);

        // A pivot of 0.5 is the map centre. With miniMapSize 500 and no offset, a camera at x 125
        // gives pivot x 0.75.
        imageRect.pivot = new Vector2(0.5f + (mainCamTransform.position.x- snapshotOffset.x) / miniMapSize, 0.5f + (mainCamTransform.position.z- snapshotOffset.z) / miniMapSize);
    }   
}
