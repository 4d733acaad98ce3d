// Stand-in for Unity's Texture2D, Sprite and IMGUI, used to run the game's scripts off the engine:
// textures hold their pixels (read and written as PNG with BigGustave), nothing is drawn.
using System;
using BigGustave;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        // RGBA bytes, row 0 at the bottom as in Unity.
        readonly byte[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        internal static Texture2D FromPngFile(string path)
        {
            Png png = Png.Open(path);
            Texture2D tex = new Texture2D(png.Width, png.Height);
            for (int y = 0; y < png.Height; y++)
                for (int x = 0; x < png.Width; x++)
                {
                    Pixel p = png.GetPixel(x, png.Height - 1 - y);
                    int i = (y * png.Width + x) * 4;
                    tex.pixels[i] = p.R; tex.pixels[i + 1] = p.G; tex.pixels[i + 2] = p.B; tex.pixels[i + 3] = p.A;
                }
            return tex;
        }

        // Copies a rectangle of the screen to (destX, destY); the stand-in screen is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, height); y++)
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, width); x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[i] = 0; pixels[i + 1] = 0; pixels[i + 2] = 0; pixels[i + 3] = 255;
                }
        }

        /// <summary>
        /// Does nothing here, since EncodeToPNG reads the pixel array directly; in Unity, Apply
        /// uploads changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    builder.SetPixel(new Pixel(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3], false), x, height - 1 - y);
                }
            return builder.Save();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored and the sprite keeps the whole texture, unlike Unity,
            // which uses them to pick the sprite's part of the texture and its pivot.
            return new Sprite { texture = texture };
        }
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public static class GUI
    {
        static GUI() { EngineLoop.Resetting += () => { color = new Color(1f, 1f, 1f, 1f); depth = 0; }; }

        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static int depth { get; set; }

        public static void DrawTexture(Rect position, Texture2D image) { }
        public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode, bool alphaBlend) { }
    }
}
