// Stand-in for the engine's Material and Shader (UnityEngine): named colour, texture and float
// properties kept in memory ("_Color" is color, "_MainTex" is mainTexture).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        /// <summary>Finds a shader by name; the stand-in knows every name (one shared Shader per name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!found.TryGetValue(name, out var s) || !s) found[name] = s = new Shader(name);
            return s;
        }

        public static int PropertyToID(string name) => name == null ? 0 : name.GetHashCode();
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();

        // For the engine's own copies (Instantiate); the properties are not carried over.
        Material() { colors["_Color"] = Color.white; }

        public Material(Shader shader)
        {
            this.shader = shader;
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        public bool HasProperty(string name) => colors.ContainsKey(name) || textures.ContainsKey(name) || floats.ContainsKey(name);

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(0, 0, 0, 0);
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetInt(string name, int value) => floats[name] = value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
        public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out var v) ? v : Vector2.one;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);

        /// <summary>Copies every property (colours, textures, floats, offsets, scales, keywords) from mat; the shader stays.</summary>
        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (ReferenceEquals(mat, null)) throw new System.ArgumentNullException(nameof(mat));
            colors.Clear(); textures.Clear(); floats.Clear(); offsets.Clear(); scales.Clear(); keywords.Clear();
            foreach (var kv in mat.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in mat.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in mat.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in mat.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in mat.scales) scales[kv.Key] = kv.Value;
            foreach (var k in mat.keywords) keywords.Add(k);
        }
    }
}
