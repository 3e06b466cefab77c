// Stand-in for Unity 4 rendering: Renderer, Material, Shader, Texture,
// Texture2D, RenderSettings and QualitySettings. Inert: values are kept so they read back, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [NonSerialized] Material m_Instance;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                else m_Materials = (Material[])m_Materials.Clone();
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // As in Unity, the first access gives the renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (m_Instance != null && ReferenceEquals(shared, m_Instance)) return m_Instance;
                // The copy keeps the source's name, whereas Unity names a material it instantiates
                // this way after the source with " (Instance)" appended.
                m_Instance = shared != null ? new Material(shared) : new Material((Shader)null);
                sharedMaterial = m_Instance;
                return m_Instance;
            }
            set { sharedMaterial = value; }
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> kv in source.m_Properties) m_Properties[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }

        // A property exists once a value was set for it.
        public bool HasProperty(string propertyName)
        {
            // Unity answers from the material's shader instead, so there a property the shader
            // declares counts even if no value was ever set on it.
            return m_Properties.ContainsKey(propertyName) || m_Properties.ContainsKey(propertyName + "_ST.offset");
        }

        public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
        public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Properties[propertyName + "_ST.offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }

        T Get<T>(string key, T fallback)
        {
            object v;
            if (m_Properties.TryGetValue(key, out v) && v is T) return (T)v;
            return fallback;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public sealed class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
