// Stand-in for Android.Util (Mono.Android): attribute sets, size units and display metrics.
namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    /// <summary>
    /// Only Sp here; Android also has Px, Dip, Pt, In, Mm.
    /// </summary>
    public enum ComplexUnitType
    {
        Sp = 2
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
        Medium = 160
    }
}
