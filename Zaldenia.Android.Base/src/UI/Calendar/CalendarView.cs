/*
 * Draws a month grid of day cells and rebuilds it from scratch on every change. Construction, a
 * theme change, a month arrow and a date selection all end in Render, which clears the day rows
 * and recreates labels and cells from the theme, the selected date and the shown month. _selected
 * and _month are the only state; tapping a day goes through SelectDate, which stores the date,
 * moves to its month and raises the event.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Calendar.Theme;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;

namespace Zaldenia.Android.Base.UI.Calendar
{
    /// <summary>
    /// One month of days, weeks starting on Monday, with arrows to the previous and next month.
    /// Tapping a day selects it and raises OnDateSelected.
    /// </summary>
    public class CalendarView : LinearLayout
    {
        private CalendarTheme _theme = new CalendarTheme();
        /// <summary>
        /// Keeps its time part; comparisons use only the date.
        /// </summary>
        private DateTime _selected = DateTime.Today;
        /// <summary>
        /// Holds the first day of the shown month; ShowMonth keeps it that way.
        /// </summary>
        private DateTime _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        private readonly TextView _header;
        private readonly TextView _previous;
        private readonly TextView _title;
        private readonly TextView _next;
        private readonly LinearLayout _days;

        /// <summary>
        /// When true the day cells share the available width instead of a fixed size.
        /// </summary>
        public bool Resize { get; set; }

        public event EventHandler<DateTime> OnDateSelected;

        public CalendarView(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;

            _header = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            _header.Gravity = GravityFlags.Center;
            _header.SetSize(20);

            var bar = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            bar.Orientation = Orientation.Horizontal;
            // Arrows step from the first of the month, so AddMonths never has to clamp a day.
            _previous = Cell(context, "<", (s, e) => ShowMonth(_month.AddMonths(-1)));
            _title = Cell(context, string.Empty, null);
            _next = Cell(context, ">", (s, e) => ShowMonth(_month.AddMonths(1)));
            bar.AddView(_previous);
            bar.AddView(_title);
            // Weight 1 with zero width gives the title all the space left between the two arrows.
            _title.LayoutParameters = new LayoutParams(0, ViewBuilder.Wrap, 1);
            bar.AddView(_next);

            _days = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            _days.Orientation = Orientation.Vertical;

            AddView(_header);
            AddView(bar);
            AddView(_days);

            Render();
        }

        public void SetTheme(CalendarTheme theme)
        {
            // A null theme falls back to the defaults, so Render never reads a null theme.
            _theme = theme ?? new CalendarTheme();
            Render();
        }

        /// <summary>
        /// Hides the large selected-date line above the month.
        /// </summary>
        public void DisableHeader()
        {
            _header.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Selects the date and shows its month.
        /// </summary>
        public void SelectDate(DateTime date, bool raiseEvent)
        {
            _selected = date;
            ShowMonth(date);

            if (raiseEvent)
            {
                OnDateSelected?.Invoke(this, date);
            }
        }

        private void ShowMonth(DateTime date)
        {
            _month = new DateTime(date.Year, date.Month, 1);
            Render();
        }

        private void Render()
        {
            var culture = CultureInfo.CurrentCulture;

            SetBackgroundColor(_theme.BackgroundColor);
            _header.Text = _selected.ToString("D", culture);
            _header.SetFont(_theme.HeaderTypeface);
            _title.Text = _month.ToString("MMMM yyyy", culture);
            _title.SetFont(_theme.HeaderTypeface);
            _previous.SetTextColor(_theme.ArrowColor);
            _next.SetTextColor(_theme.ArrowColor);

            // Old cells and their click handlers are dropped; each render makes new ones.
            _days.RemoveAllViews();

            var labels = Row();
            for (var i = 0; i < 7; i++)
            {
                // Column i holds weekday (i + 1) % 7: 0 gives Monday (1) and 6 gives Sunday (0),
                // matching Monday-first weeks.
                var label = Cell(Context, culture.DateTimeFormat.GetShortestDayName((DayOfWeek)((i + 1) % 7)), null);
                label.SetTextColor(_theme.NumberColor);
                label.SetFont(_theme.LabelTypeface);
                AddCell(labels, label);
            }

            // Number of blank cells before day 1. DayOfWeek counts Sunday as 0, so Monday gives 0
            // and Sunday 6; a month starting on Wednesday gives (3 + 6) % 7 = 2.
            var offset = ((int)_month.DayOfWeek + 6) % 7;
            var count = DateTime.DaysInMonth(_month.Year, _month.Month);

            // Adds rows while any cell of the week can hold a day: with offset 2 and 31 days, 33
            // cells need weeks 0 to 4, since 5 * 7 = 35 is not below 33.
            for (var week = 0; week * 7 < offset + count; week++)
            {
                var row = Row();

                for (var i = 0; i < 7; i++)
                {
                    // In that example, week 0, column 2 gives 0 + 2 - 2 + 1 = day 1; numbers
                    // outside 1..count become blank cells.
                    var day = week * 7 + i - offset + 1;
                    AddCell(row, day < 1 || day > count ? Cell(Context, string.Empty, null) : Day(_month.AddDays(day - 1)));
                }
            }
        }

        private TextView Day(DateTime date)
        {
            var selected = date.Date == _selected.Date;
            var today = date.Date == DateTime.Today;

            var cell = Cell(Context, date.Day.ToString(), (s, e) => SelectDate(date, true));
            cell.SetFont(_theme.NumberTypeface);
            cell.SetTextColor(selected ? _theme.SelectedNumberColor : today ? _theme.TodayNumberColor : _theme.NumberColor);

            // Only selected or today cells get a background; when both hold, the selected colour
            // fills it and today's border is still drawn.
            if (selected || today)
            {
                var background = new GradientDrawable();
                background.SetColor(selected ? _theme.SelectedColor : _theme.BackgroundColor);
                // A 20 dp radius on a 40 dp cell draws a circle; Square leaves sharp corners.
                background.SetCornerRadius(_theme.Shape == CalendarTheme.DayShape.Circle ? 20.DpToPx() : 0);

                if (today)
                {
                    background.SetStroke(1.DpToPx(), _theme.TodayBorderColor);
                }

                cell.Background = background;
            }

            return cell;
        }

        private LinearLayout Row()
        {
            var row = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            row.Orientation = Orientation.Horizontal;
            _days.AddView(row);
            return row;
        }

        private void AddCell(LinearLayout row, TextView cell)
        {
            if (Resize)
            {
                // Zero width with weight 1 splits the row evenly over seven cells, while the
                // height stays at 40 dp.
                cell.LayoutParameters = new LayoutParams(0, 40.DpToPx(), 1);
            }

            row.AddView(cell);
        }

        private static TextView Cell(Context context, string text, EventHandler click)
        {
            // Starts as a fixed 40 dp square; AddCell replaces the size when Resize is on.
            var cell = ViewBuilder.CreateView<TextView>(context, 40.DpToPx(), 40.DpToPx());
            cell.Gravity = GravityFlags.Center;
            cell.Text = text;

            if (click != null)
            {
                cell.Click += click;
            }

            return cell;
        }
    }
}
