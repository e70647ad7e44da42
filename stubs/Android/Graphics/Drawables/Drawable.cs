// Stand-in for Android.Graphics.Drawables (Mono.Android): drawables that keep what they show; nothing is drawn.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public virtual Drawable Mutate() => this;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString() => "color " + Color;
    }

    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// The resources are ignored: Android scales the intrinsic size by their density, while
        /// here it is the bitmap's raw size.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        public override string ToString() => Bitmap?.ToString() ?? "bitmap";
    }

    public class GradientDrawable : Drawable
    {
        public int[] Colors { get; private set; }

        public GradientType GradientType { get; private set; }

        public float CornerRadius { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public void SetColor(int argb)
        {
            // Android's Colors reads null after SetColor; here it holds the one colour.
            Colors = new[] { argb };
        }

        public void SetColors(int[] colors)
        {
            Colors = colors;
        }

        public void SetGradientType(GradientType gradient)
        {
            GradientType = gradient;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public override string ToString() => Colors == null ? "gradient" : "gradient " + string.Join(",", System.Array.ConvertAll(Colors, c => new Color(c).ToString()));
    }

    public enum GradientType
    {
        LinearGradient = 0
    }
}
