// Plain stand-in for Unity's rendering types: values are stored and read back, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Shadowmap, RGB565, ARGB4444, ARGB1555, Default, RFloat, RHalf }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
    }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private static readonly HashSet<string> keywords = new HashSet<string>();

        /// <summary>
        /// Any name yields a shader, created on first request and returned again for the same name.
        /// Unity returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        internal static void ResetGlobals()
        {
            floats.Clear();
            vectors.Clear();
            keywords.Clear();
        }
        public static void SetGlobalFloat(string name, float value) => floats[name] = value;
        public static float GetGlobalFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public static void SetGlobalVector(string name, Vector4 value) => vectors[name] = value;
        public static Vector4 GetGlobalVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero;
        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; this.values = new Dictionary<string, object>(); }
        public Material(Material source) { this.shader = source.shader; this.name = source.name; this.values = new Dictionary<string, object>(source.values); }

        private T Get<T>(string key, T fallback) => this.values.TryGetValue(key, out object v) && v is T t ? t : fallback;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        /// <summary>
        /// True only once a value has been set under that name, whatever the shader, whereas Unity
        /// reports whether the material's shader declares the property.
        /// </summary>
        public bool HasProperty(string name) => this.values.ContainsKey(name);
        public void SetFloat(string name, float value) => this.values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetColor(string name, Color value) => this.values[name] = value;
        public Color GetColor(string name) => Get(name, default(Color));
        public void SetTexture(string name, Texture value) => this.values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) => this.values[name + "\0offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "\0offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => this.values[name + "\0scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "\0scale", Vector2.one);
    }

    public static class Graphics
    {
        public static readonly List<(Texture source, RenderTexture dest, Material mat)> Blits = new List<(Texture, RenderTexture, Material)>();
        public static void Blit(Texture source, RenderTexture dest, Material mat = null) => Blits.Add((source, dest, mat));
    }

    public static class SystemInfo
    {
        public static readonly List<RenderTextureFormat> unsupportedFormats = new List<RenderTextureFormat>();
        /// <summary>
        /// Every format counts as supported unless it has been added to unsupportedFormats, whereas
        /// Unity asks the graphics device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => !unsupportedFormats.Contains(format);
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private List<Material> instances;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                Material[] a = m_Materials != null && m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                a[0] = value;
                m_Materials = a;
            }
        }
        public Material[] sharedMaterials
        {
            get => (Material[])(m_Materials ?? new Material[0]).Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m != null && !Owns(m)) sharedMaterial = m = Instance(m);
                return m;
            }
            set { sharedMaterial = value; Own(value); }
        }
        public Material[] materials
        {
            get
            {
                Material[] a = sharedMaterials;
                for (int i = 0; i < a.Length; i++)
                    if (a[i] != null && !Owns(a[i])) a[i] = Instance(a[i]);
                m_Materials = (Material[])a.Clone();
                return a;
            }
            set { sharedMaterials = value; foreach (Material m in value) Own(m); }
        }

        private bool Owns(Material m) => instances != null && instances.Contains(m);
        private void Own(Material m) => (instances ??= new List<Material>()).Add(m);
        private Material Instance(Material m)
        {
            Material copy = new Material(m) { name = m.name + " (Instance)" };
            Own(copy);
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                // Uses only the object FindGameObjectWithTag returns and gives null if that
                // object's camera is absent or disabled, even when another tagged object holds an
                // enabled camera. Unity picks among enabled cameras with that tag.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                Camera c = go != null ? go.GetComponent<Camera>() : null;
                return c != null && c.enabled ? c : null;
            }
        }

        public float aspect => Screen.width / (float)Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = this.transform;
            float h = orthographic ? orthographicSize : position.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
            return t.position + t.right * (nx * h * aspect) + t.up * (ny * h) + t.forward * position.z;
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Color color = Color.white;
        private Material m_Material;
        public Material material
        {
            get => m_Material ??= new Material(Shader.Find("GUI/Text Shader"));
            set => m_Material = value;
        }
    }

    public class Font : Object { }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static readonly List<(string kind, Vector3 center, Vector3 size, Color color)> Draws = new List<(string, Vector3, Vector3, Color)>();
        public static void DrawCube(Vector3 center, Vector3 size) => Draws.Add(("Cube", center, size, color));
        public static void Clear() => Draws.Clear();
    }
}
