// Stand-in for Android.Util (Mono.Android): attribute sets, size units and display metrics.
namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public DisplayMetricsDensity DensityDpi { get; set; }

        public float ScaledDensity { get; set; }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }
    }

    public enum DisplayMetricsDensity
    {
        Medium = 160,
        High = 240,
        Xhigh = 320,
        Xxhigh = 480
    }
}
