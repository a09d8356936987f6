/*
 * Places a marker image on the rotating minimap at its target's position relative to the main
 * camera. The position is scaled by the minimap image's scale and kept inside the marker's radius.
 * The marker can blink, and it hides its image while it has no target. The scale is read from
 * MiniMapSpriteController.inst once that exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapMark : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// While true, the image alternates between its full colour and a half-alpha colour every
    /// mig_interval seconds.
    /// </summary>
    public bool migaet;
    private bool migaetPriv;

    RectTransform imageRect;
    Transform mainCamTransform;
    Image img;
    float radius;
    Color def_color;
    Color new_color;
    float mig_interval = 0.3f;
    float time_mig;
    int faza;


    /// <summary>
    /// Negative means the scale has not been read yet, so LateUpdate keeps trying until
    /// MiniMapSpriteController.inst exists.
    /// </summary>
    float scaleMiniMap = -1f;
    void Start()
    {
        img = GetComponent<Image>();
        imageRect = GetComponent<RectTransform>();
        mainCamTransform = Camera.main.transform;

        // Parent half-width minus marker half-width keeps a clamped marker inside the parent; a
        // 200-wide parent with a 20-wide icon gives 90.
        radius = transform.parent.GetComponent<RectTransform>().rect.width / 2 - imageRect.rect.width/2;
        time_mig = Time.time;

        def_color = img.color;
        def_color.a = 1;
        new_color = img.color;
        new_color.a = 0.5f;

    }

    public void SetColor(Color newColor)
    {
        def_color = newColor;
        new_color = newColor;
        // The blink colour keeps half of the given alpha, so alpha 0.8 blinks down to 0.4.
        new_color.a = new_color.a * 0.5f;
        img.color = def_color;
    }

    /// <summary>
    /// Let`s place sprite
    /// </summary>
    void LateUpdate()
    {
        if (target)
        {
            if (!img.enabled)
                img.enabled = true;

            if (scaleMiniMap<0)
                if (MiniMapSpriteController.inst!=null)
                    scaleMiniMap = MiniMapSpriteController.inst.ImageRect.localScale.x;

            // Offsets longer than radius are pulled back to the rim in the same direction; with
            // radius 90, an offset of 150 becomes 90.
            Vector3 tarObjDistance = (target.position - mainCamTransform.position) * scaleMiniMap;

            //перепроверяем чтобы было не далеко до иконки
            if (tarObjDistance.magnitude > radius)
                tarObjDistance = tarObjDistance.normalized * radius;

            // получаем расположение без смещеийна х у результат на N градусов.
            tarObjDistance = Quaternion.Euler(0, -mainCamTransform.eulerAngles.y, 0) * tarObjDistance;

            // World x and z become the marker's x and y on the map.
            imageRect.anchoredPosition = new Vector2(tarObjDistance.x, tarObjDistance.z);

            // Turning blinking on or off resets the image to full colour, so it is never left
            // dimmed.
            if (migaet != migaetPriv)
            {
                migaetPriv = migaet;
                img.color = def_color;

            }
            // faza flips every interval: at 0 the full colour is shown next, at 1 the dimmed one.
            if (migaet && (Time.time > time_mig + mig_interval))          
            {
                time_mig = Time.time;

                if (faza == 0)
                {
                    img.color = def_color;
                    faza = 1;
                }
                else
                {
                    img.color = new_color;
                    faza = 0;
                }
            }


        }
        else
        {
            if (img.enabled)
                img.enabled = false;
        }
    }    
}
