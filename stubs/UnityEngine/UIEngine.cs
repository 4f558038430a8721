// Stand-in for the UnityEngine types behind uGUI: Canvas, CanvasRenderer, RectTransformUtility, the text generator,
// and the image assets (Sprite, Font, Texture, Texture2D, RenderTexture). Art is blank: textures keep their size only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasRenderer : Component { }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        // A screen point on the rectangle's plane, in its local space; without a camera (overlay canvas) screen
        // space is world space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = screenPoint;
            if (cam != null)
            {
                float depth = Vector3.Dot(rect.position - cam.transform.position, cam.transform.forward);
                world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
        public float lineSpacing;
        public HorizontalWrapMode horizontalOverflow;
    }

    // Lays text out in glyphs of half the font size, one line per fontSize * lineSpacing; wrapping (at the last
    // space that fits, else mid-word) happens when the settings wrap and give a width.
    public class TextGenerator
    {
        readonly List<UILineInfo> lineList = new List<UILineInfo>();
        internal float width, height;

        public IList<UILineInfo> lines { get { return lineList; } }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            lineList.Clear();
            float glyph = settings.fontSize * 0.5f;
            int perLine = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f
                ? Math.Max(1, (int)(settings.generationExtents.x / glyph)) : int.MaxValue;
            int longest = 0;
            for (int start = 0; ;)
            {
                int end = str.IndexOf('\n', start), next;
                if (end < 0) end = str.Length;
                if (end - start > perLine)
                {
                    int space = str.LastIndexOf(' ', start + perLine, perLine);
                    end = space > start ? space : start + perLine;
                    next = space > start ? space + 1 : end;
                }
                else next = end + 1;
                lineList.Add(new UILineInfo { startCharIdx = start });
                longest = Math.Max(longest, end - start);
                if (next > str.Length) break;
                start = next;
            }
            width = longest * glyph;
            height = lineList.Count * settings.fontSize * settings.lineSpacing;
            return true;
        }
    }

    public class Font : Object { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, textureRect = rect, name = texture.name };
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Pixels aren't kept (art is blank): every pixel of the texture reads opaque white.
        public Color GetPixel(int x, int y) { return Color.white; }
    }

    public static class ImageConversion
    {
        // Reads the size from a PNG header; other formats aren't decoded.
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            tex.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            tex.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public struct RenderBuffer
    {
        internal RenderTexture texture;
    }

    public class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderBuffer colorBuffer { get { return new RenderBuffer { texture = this }; } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer { texture = this }; } }

        // Nothing is rendered, so the texture holds no pixels to free.
        public void Release() { }
    }
}
