// Stand-in for the Unity engine: Camera, renderers, materials, shaders, textures and sprites (properties kept, nothing is drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        // The enabled Camera on the active object tagged MainCamera.
        public static Camera main => GameObject.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Color backgroundColor { get; set; }
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader that carries the given name, unlike Unity, where Shader.Find
        /// gives null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
        public Material() { }
        public Shader shader { get; set; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetFloat(string n, float v) => properties[n] = v;
        public float GetFloat(string n) => properties.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInt(string n, int v) => properties[n] = (float)v;
        public void SetColor(string n, Color v) => properties[n] = v;
        public void SetTexture(string n, Texture v) => properties[n] = v;
        public Texture GetTexture(string n) => properties.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetTextureOffset(string n, Vector2 v) => properties[n + "_Offset"] = v;
    }

    public partial class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }
    public partial class Texture2D : Texture { }
    public partial class RenderTexture : Texture { }
    public partial class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored and the sprite only takes the texture's name, unlike
        /// Unity, which cuts the sprite from that rect around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };
    }

    // material/materials give this renderer its own copies of the shared materials on first use, as in Unity.
    public partial class Renderer : Component
    {
        /// <summary>
        /// Here a renderer counts as visible whenever its object is active in the hierarchy, unlike
        /// Unity, where isVisible is true only while some camera actually renders it.
        /// </summary>
        public bool isVisible => gameObject.activeInHierarchy;
        Material[] shared = new Material[0];
        [System.NonSerialized] bool own;
        public Material sharedMaterial { get => shared.FirstOrDefault(); set { shared = new[] { value }; own = false; } }
        public Material material => materials[0];
        public Material[] materials
        {
            get
            {
                if (own) return shared;
                own = true;
                shared = (shared.Length == 0 ? new[] { new Material { name = "Default-Material" } } : shared).Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                return shared;
            }
            set => shared = value;
        }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SpriteRenderer : Renderer { }
    public partial class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }
    public partial class Canvas : Behaviour { }
}
