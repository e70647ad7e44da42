// Stand-in for Android.Content.Res.Resources, AssetManager and ColorStateList (Mono.Android); no resource tables or asset files exist.
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        /// <summary>The stand-in phone's screen (mdpi, so 1 dp = 1 px); the device may change it.</summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics
        {
            Density = 1, ScaledDensity = 1, DensityDpi = DisplayMetricsDensity.Medium, WidthPixels = 360, HeightPixels = 640
        };

        /// <summary>0: there is no resource table to look names up in.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => 0;

        public int GetDimensionPixelSize(int id) => throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
    }

    /// <summary>Colours by view state.</summary>
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }

        public int[] Colors { get; }
    }
}
