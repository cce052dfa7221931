// Stand-in for the engine's LayerMask (UnityEngine): a 32-bit mask of layers, plus the layer-name table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        // The engine's built-in layers; the host may name more with SetLayerName (the project's tag manager).
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        /// <summary>Host-facing: names a user layer (as the project's layer settings would).</summary>
        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            names[layer] = name;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? (names[layer] ?? "") : "";

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) mask |= 1 << l;
            }
            return mask;
        }

        public override string ToString() => m_Mask.ToString();
    }
}
