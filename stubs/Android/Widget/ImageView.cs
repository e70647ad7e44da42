// Stand-in for Android.Widget.ImageView (Mono.Android): keeps the image it shows (a drawable or what Glide loaded), tint, scale type and matrix.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        ScaleType scaleType = ScaleType.FitCenter;

        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>What the image shows: the Drawable set, or the path, URL or bytes Glide was given.</summary>
        public object ImageSource { get; internal set; }

        public Matrix ImageMatrix { get; set; } = new Matrix();

        /// <summary>The tint set by SetColorFilter, if any.</summary>
        public Color? ColorFilter { get; private set; }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            ImageSource = drawable;
        }

        public void SetColorFilter(Color color)
        {
            ColorFilter = color;
        }

        public void SetScaleType(ScaleType scaleType)
        {
            this.scaleType = scaleType;
        }

        public ScaleType GetScaleType() => scaleType;

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");

            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");

            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");

            public static ScaleType Center { get; } = new ScaleType("CENTER");

            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");

            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");

            public override string ToString() => Name;
        }
    }
}
