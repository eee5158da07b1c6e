// Stand-in for Android.Graphics and Android.Graphics.Drawables: colors, bounds and the drawables views hold.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }
    }

    public sealed class Rect
    {
        /// <summary>
        /// Top and bottom are dropped here, unlike Android's Rect, which keeps all four edges.
        /// </summary>
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Right = right;
        }

        public int Left { get; }
        public int Right { get; }
        public int Width() => Right - Left;
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcAtop = 9
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; } = new Rect(0, 0, 48, 48);

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
