using Android.Graphics;

namespace Zaldenia.Android.Base.UI.Dialog.Theme
{
    public class DialogTheme
    {
        /// <summary>
        /// Colour of the overlay behind the dialog.
        /// </summary>
        public Color BackgroundColor { get; set; } = Color.Black;

        /// <summary>
        /// Opacity of the overlay in percent; 0 leaves the screen undimmed.
        /// </summary>
        public int Alpha { get; set; } = 60;

        /// <summary>
        /// Accent colour, e.g. of the loader's spinner.
        /// </summary>
        public Color MainColor { get; set; } = Color.White;

        /// <summary>
        /// The overlay colour with Alpha applied.
        /// </summary>
        internal Color OverlayColor => new Color { R = BackgroundColor.R, G = BackgroundColor.G, B = BackgroundColor.B, A = (byte)(Alpha * 255 / 100) };
    }
}
