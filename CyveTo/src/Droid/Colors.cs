/*
 * Provides the app's palette as Android colors, parsed from hex strings on every access rather
 * than cached.
 */
namespace CyveTo.Droid
{
    public static class Colors
    {
        public static Android.Graphics.Color White50 => Android.Graphics.Color.ParseColor("#80FFFFFF");

        public static Android.Graphics.Color Green => Android.Graphics.Color.ParseColor("#00AD97");

        public static Android.Graphics.Color Blue => Android.Graphics.Color.ParseColor("#0C123F");

        /// <summary>
        /// In #AARRGGBB form the first byte is alpha, so 0x0D is 13/255, about 5% opacity of Blue.
        /// </summary>
        public static Android.Graphics.Color Blue5 => Android.Graphics.Color.ParseColor("#0D0C123F");

        public static Android.Graphics.Color Blue10 => Android.Graphics.Color.ParseColor("#1A0C123F");

        public static Android.Graphics.Color Blue50 => Android.Graphics.Color.ParseColor("#800C123F");
    }
}
