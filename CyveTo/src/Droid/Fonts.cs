/*
 * Supplies the Work Sans typefaces, each loaded from the app's assets through Application.Context
 * on first access and kept in a static field for later calls.
 */
using Android.App;
using Android.Graphics;

namespace CyveTo.Droid
{
    public static class Fonts
    {
        #region Private Fields

        private static Typeface _light;
        private static Typeface _medium;
        private static Typeface _regular;
        private static Typeface _semiBold;

        #endregion

        #region Public Properties

        /// <summary>
        /// The asset is read only while the field is null, so each font is created once and then
        /// reused.
        /// </summary>
        public static Typeface Light
            => _light ?? (_light = Typeface.CreateFromAsset(Application.Context.Assets, "WorkSans-Light.ttf"));

        public static Typeface Medium
            => _medium ?? (_medium = Typeface.CreateFromAsset(Application.Context.Assets, "WorkSans-Medium.ttf"));

        public static Typeface Regular
            => _regular ?? (_regular = Typeface.CreateFromAsset(Application.Context.Assets, "WorkSans-Regular.ttf"));

        public static Typeface SemiBold
            => _semiBold ?? (_semiBold = Typeface.CreateFromAsset(Application.Context.Assets, "WorkSans-SemiBold.ttf"));

        #endregion
    }
}
