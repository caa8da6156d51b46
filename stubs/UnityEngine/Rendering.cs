// Stand-in for the Unity engine: Camera, renderers, materials, shaders, textures, sprites and meshes (properties kept, nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public partial class Camera : Behaviour
    {
        public static Camera main => GameObject.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float depth { get; set; }
        public float aspect { get; set; } = 16f / 9;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public Ray ViewportPointToRay(Vector3 p)
        {
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 d = new Vector3((p.x * 2 - 1) * t * aspect, (p.y * 2 - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return l.z == 0 ? new Vector3(0.5f, 0.5f, 0) : new Vector3(l.x / (l.z * t * aspect) / 2 + 0.5f, l.y / (l.z * t) / 2 + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)).GetPoint(p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ViewportPointToRay(p).GetPoint(p.z);
        public void Render() { }
    }

    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => Animator.StringToHash(name);
        public int renderQueue { get; set; } = 2000;
    }

    public partial class Material : Object
    {
        public Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); renderQueue = source.renderQueue; }
        public Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_ST_Offset", Vector2.zero); set => properties["_MainTex_ST_Offset"] = value; }
        public Vector2 mainTextureScale { get => Get("_MainTex_ST_Scale", Vector2.one); set => properties["_MainTex_ST_Scale"] = value; }
        T Get<T>(string n, T d) => properties.TryGetValue(n, out var v) && v is T t ? t : d;
        public bool HasProperty(string n) => properties.ContainsKey(n);
        public void SetFloat(string n, float v) => properties[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => properties[n] = (float)v;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetColor(string n, Color v) => properties[n] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetVector(string n, Vector4 v) => properties[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture v) => properties[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => properties[n + "_Offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_Offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => properties[n + "_Scale"] = v;
        public void EnableKeyword(string k) => properties["#" + k] = true;
        public void DisableKeyword(string k) => properties.Remove("#" + k);
        public void CopyPropertiesFromMaterial(Material m) { properties = new Dictionary<string, object>(m.properties); }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }
    public partial class Texture2D : Texture
    {
        Color[] pixels = new Color[1];
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[Math.Max(width * height, 1)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public static Texture2D whiteTexture => new Texture2D(1, 1) { name = "white" };
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear;
        public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void Apply() { }
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public byte[] EncodeToPNG() => new byte[0];
    }
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
    }
    public partial class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
    }
    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
    }
    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material[] shared = new Material[0];
        [NonSerialized] bool own;
        public Material sharedMaterial { get => shared.FirstOrDefault(); set { shared = new[] { value }; own = false; } }
        public Material[] sharedMaterials { get => shared; set { shared = value; own = false; } }
        public Material material
        {
            get { Own(); if (shared.Length == 0) shared = new[] { new Material { name = "Default-Material" } }; return shared[0]; }
            set { shared = new[] { value }; own = true; }
        }
        public Material[] materials { get { Own(); return shared; } set { shared = value; own = true; } }
        void Own() { if (own) return; own = true; shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; } = true;
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public partial class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] p) { points = (Vector3[])p.Clone(); }
        public int GetPositions(Vector3[] p) { int n = Math.Min(p.Length, points.Length); Array.Copy(points, p, n); return n; }
        public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
        public void SetColors(Color a, Color b) { startColor = a; endColor = b; }
    }
    public partial class TrailRenderer : Renderer { public float time { get; set; } = 5; public void Clear() { } }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public partial class Font : Object { }
    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1;
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
    }

    public enum LightType { Spot, Directional, Point }
    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
    }

    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public float planeDistance { get; set; } = 100;
        public float scaleFactor { get; set; } = 1;
        public bool overrideSorting { get; set; }
    }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
