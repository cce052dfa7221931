// Stand-in for the engine's Material, Renderer, MeshRenderer and SkinnedMeshRenderer (UnityEngine):
// named colour and texture properties ("_Color" is color, "_MainTex" is mainTexture); reading a
// renderer's `material` the first time makes it its own copy ("<name> (Instance)"), as the engine does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        /// <summary>
        /// Unity offers no parameterless constructor; a material there starts from a shader or
        /// another material.
        /// </summary>
        public Material() { }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
        public Color color { get => colors.TryGetValue("_Color", out var c) ? c : Color.clear; set => colors["_Color"] = value; }
        public Texture mainTexture { get => textures.TryGetValue("_MainTex", out var t) ? t : null; set => textures["_MainTex"] = value; }
        public void SetColor(string name, Color value) => colors[name] = value;
        public void CopyPropertiesFromMaterial(Material mat)
        {
            colors.Clear(); textures.Clear();
            foreach (var kv in mat.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in mat.textures) textures[kv.Key] = kv.Value;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [System.NonSerialized] bool instanced;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; instanced = false; } }
        public Material material
        {
            get
            {
                if (!instanced) { var src = m_Material ?? new Material { name = "Default-Material" }; m_Material = new Material(src) { name = src.name + " (Instance)" }; instanced = true; }
                return m_Material;
            }
            set { m_Material = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
}
