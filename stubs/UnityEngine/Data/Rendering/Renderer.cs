// Stand-in for the engine's Renderer, MeshRenderer, SkinnedMeshRenderer and Mesh (UnityEngine):
// material slots; reading `material` the first time makes this renderer its own copy of the shared
// material (named "<name> (Instance)"), as the engine does.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        // Which slots already hold this renderer's own instance (not copied by Instantiate).
        [NonSerialized] bool[] instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isVisible => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        bool[] Flags()
        {
            if (instanced == null || instanced.Length != m_Materials.Length) instanced = new bool[m_Materials.Length];
            return instanced;
        }

        Material Instance(int i)
        {
            var flags = Flags();
            if (!flags[i])
            {
                var src = m_Materials[i];
                if (src == null) src = new Material(Shader.Find("Standard")) { name = "Default-Material" };
                m_Materials[i] = new Material(src) { name = src.name + " (Instance)" };
                flags[i] = true;
            }
            return m_Materials[i];
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                Flags()[0] = false;
            }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) { m_Materials = new Material[1]; instanced = null; }
                return Instance(0);
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                Flags()[0] = true;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); instanced = null; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Instance(i);
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = new bool[m_Materials.Length];
                for (int i = 0; i < instanced.Length; i++) instanced[i] = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class Mesh : Object { }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }
}
