// Stand-in for the engine's Sprite (UnityEngine): a rectangle of a texture. Sprite.Create refuses a
// rectangle that lies outside the texture, as the engine does.
using System;

namespace UnityEngine
{
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public sealed class Sprite : Object
    {
        Texture2D tex;
        Rect r;
        Vector2 pivotPx;
        float ppu;

        Sprite() { }

        public Texture2D texture => tex;
        public Rect rect => r;
        public Rect textureRect => r;
        /// <summary>The pivot in pixels, relative to the rect's corner (Create takes it normalised).</summary>
        public Vector2 pivot => pivotPx;
        public float pixelsPerUnit => ppu;
        public Bounds bounds => new Bounds(
            new Vector3((r.width * 0.5f - pivotPx.x) / ppu, (r.height * 0.5f - pivotPx.y) / ppu, 0f),
            new Vector3(r.width / ppu, r.height / ppu, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            if (ReferenceEquals(texture, null) || !texture)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0 || rect.y < 0 || rect.width < 0 || rect.height < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height +
                                            ") from a " + texture.width + "x" + texture.height + " texture.");
            if (pixelsPerUnit <= 0) pixelsPerUnit = 100f;
            return new Sprite
            {
                tex = texture,
                r = rect,
                pivotPx = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                ppu = pixelsPerUnit,
                name = texture.name,
            };
        }
    }
}
