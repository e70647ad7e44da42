/*
 * Extension methods that set a TextView's text size, read as scaled pixels, and its typeface.
 */
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Zaldenia.Android.Base.Utils
{
    public static class TextUtils
    {
        /// <summary>
        /// Text size in sp.
        /// </summary>
        public static void SetSize(this TextView textView, float sp)
        {
            // Sp follows the user's font size setting as well as screen density.
            textView.SetTextSize(ComplexUnitType.Sp, sp);
        }

        public static void SetFont(this TextView textView, Typeface typeface)
        {
            textView.Typeface = typeface;
        }
    }
}
