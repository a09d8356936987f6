// Stand-in for the Unity engine: rendering (cameras and their projection, renderers, materials, textures, lights, text meshes).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Nothing is drawn; the image effects on the camera's object get OnRenderImage(source, target).
        public void Render()
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled)
                    b.GetType().GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                        ?.Invoke(b, new object[] { null, targetTexture });
        }

        // Camera space: x right, y up, z = depth along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            return new Vector3((p.x / halfW + 1f) * 0.5f * pixelWidth, (p.y / halfH + 1f) * 0.5f * pixelHeight, p.z);
        }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
    }

    public partial class MeshRenderer : Renderer { }

    public partial class Shader : Object { }

    public partial class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTextureOffset = source.mainTextureOffset; textures = new Dictionary<string, Texture>(source.textures); }
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public partial class Texture : Object
    {
        public int width, height;
    }

    public partial class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
    }

    public partial class Sprite : Object { }

    public partial class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public partial class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public partial class ParticleSystem : Component { }

    public static partial class Graphics
    {
        // Nothing is drawn: there is no image to copy.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
