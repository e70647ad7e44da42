using Android.App;

namespace Zaldenia.Android.Base.Utils
{
    public static class ScreenUtils
    {
        /// <summary>
        /// Screen width in px.
        /// </summary>
        public static int GetScreenWidth()
        {
            return Application.Context.Resources.DisplayMetrics.WidthPixels;
        }

        /// <summary>
        /// Height of the system navigation bar in px, or 0 when the device has none.
        /// </summary>
        public static int GetNavigationBarHeight()
        {
            var resources = Application.Context.Resources;
            var id = resources.GetIdentifier("navigation_bar_height", "dimen", "android");
            return id > 0 ? resources.GetDimensionPixelSize(id) : 0;
        }
    }
}
