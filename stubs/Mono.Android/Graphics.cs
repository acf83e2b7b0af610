// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: colours, paints,
// shaders and drawables that keep what is set on them where something reads it; a headless canvas
// draws nothing.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int _argb;

        public Color(int argb) { _argb = argb; }

        public Color(int r, int g, int b, int a) { _argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff); }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public static implicit operator int(Color color) => color._argb;

        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Only the hex forms are read: Android also takes colour names such as red or gray,
            // and a bad digit here throws FormatException from uint.Parse rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            if (colorString.Length == 7)
                value |= 0xff000000;
            return new Color(unchecked((int)value));
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Gray => new Color(unchecked((int)0xff888888));
        public static Color Blue => new Color(unchecked((int)0xff0000ff));

        public bool Equals(Color other) => other._argb == _argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => _argb;
        public static bool operator ==(Color a, Color b) => a._argb == b._argb;
        public static bool operator !=(Color a, Color b) => a._argb != b._argb;
        public override string ToString() => "#" + ((uint)_argb).ToString("X8");
    }

    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode : Java.Lang.Object
        {
            TileMode(string name) { Name = name; }

            public string Name { get; }

            public static TileMode Mirror { get; } = new TileMode("MIRROR");
        }
    }

    public class LinearGradient : Shader
    {
        /// <summary>
        /// Every argument is dropped, so nothing can read the gradient back; Android builds its
        /// shader from them.
        /// </summary>
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, Shader.TileMode tile)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public sealed class Style : Java.Lang.Object
        {
            Style(string name) { Name = name; }

            public string Name { get; }

            public static Style Fill { get; } = new Style("FILL");
            public static Style Stroke { get; } = new Style("STROKE");
        }

        public Paint() { }

        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public bool Dither { get; set; }
        public bool AntiAlias { get; set; }
        public float TextSize { get; set; } = 12;
        public Shader Shader { get; private set; }
        public Style CurrentStyle { get; private set; } = Style.Fill;

        public Shader SetShader(Shader shader) { Shader = shader; return shader; }

        public void SetStyle(Style style) { CurrentStyle = style; }

        /// <summary>
        /// Without fonts, a glyph is taken as 0.55 of the text size wide.
        /// </summary>
        public float MeasureText(string text) => (text ?? string.Empty).Length * TextSize * 0.55f;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public float Left { get; set; } public float Top { get; set; } public float Right { get; set; } public float Bottom { get; set; }
    }

    /// <summary>
    /// A canvas of a given size; a headless screen shows nothing, so drawing calls are dropped.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }

        public Canvas(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }

        public void DrawPaint(Paint paint) { }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
    }

    public class Bitmap : Java.Lang.Object
    {
    }

    public class Typeface : Java.Lang.Object
    {
        /// <summary>
        /// The asset is never opened, so a missing font goes unnoticed, where Android's
        /// CreateFromAsset throws.
        /// </summary>
        Typeface(string name) { Name = name; }

        public string Name { get; }

        /// <summary>
        /// A headless device renders no glyphs; the face only records the asset it names.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path);
    }

    public class SurfaceTexture : Java.Lang.Object
    {
        public SurfaceTexture(int texName) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }
    }

    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetColor(int argb) { Color = new Color(argb); }

        public void SetCornerRadius(float radius) { CornerRadius = radius; }
    }

    public class StateListDrawable : Drawable
    {
        /// <summary>
        /// States are dropped; Android would show the drawable whose state set matches the view's
        /// state.
        /// </summary>
        public void AddState(int[] stateSet, Drawable drawable) { }
    }
}
