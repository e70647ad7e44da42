/*
 * Colours and header typeface that TimeView applies to its labels, buttons and background.
 */
using Android.Graphics;

namespace Zaldenia.Android.Base.UI.Time.Theme
{
    public class TimeTheme
    {
        public Color BackgroundColor { get; set; } = Color.White;
        public Color SelectedColor { get; set; } = Color.Black;
        public Typeface HeaderTypeface { get; set; }
    }
}
