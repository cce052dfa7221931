// Stand-in for the engine's LayerMask (UnityEngine): a 32-bit mask of layers.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
    }
}
