/*
 * Holds the colours, typefaces and day shape that CalendarView reads on every render, so changes
 * show from the next render on. Typefaces start null and are passed on unchanged to the views.
 */
using Android.Graphics;

namespace Zaldenia.Android.Base.UI.Calendar.Theme
{
    public class CalendarTheme
    {
        public enum DayShape
        {
            Circle,
            Square
        }

        public Color SelectedColor { get; set; } = Color.Black;
        public Color BackgroundColor { get; set; } = Color.White;
        public Color NumberColor { get; set; } = Color.Black;
        public Color ArrowColor { get; set; } = Color.Black;
        public Color SelectedNumberColor { get; set; } = Color.White;
        public Color TodayNumberColor { get; set; } = Color.Black;
        public Color TodayBorderColor { get; set; } = Color.Black;
        public Typeface LabelTypeface { get; set; }
        public Typeface NumberTypeface { get; set; }
        public Typeface HeaderTypeface { get; set; }
        public DayShape Shape { get; set; } = DayShape.Circle;
    }
}
