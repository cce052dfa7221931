// Stand-in for the engine's Sprite (UnityEngine): a rectangle of a texture. Sprite.Create refuses a
// rectangle that lies outside the texture, as the engine does.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (!texture) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            if (rect.x < 0 || rect.y < 0 || rect.width < 0 || rect.height < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException($"Could not create sprite ({rect.x}, {rect.y}, {rect.width}, {rect.height}) from a {texture.width}x{texture.height} texture.");
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }
}
