using System;
using Android.App;
using Zaldenia.Android.Base.Common;

namespace Zaldenia.Android.Base.Extensions
{
    /// <summary>
    /// Converts dp to px with the display density of the application context.
    /// </summary>
    public class DisplayDensity : IDensityPixels
    {
        public static readonly DisplayDensity Instance = new DisplayDensity();

        public int DpToPx(int dp)
        {
            return (int)Math.Round(dp * Application.Context.Resources.DisplayMetrics.Density);
        }
    }
}
