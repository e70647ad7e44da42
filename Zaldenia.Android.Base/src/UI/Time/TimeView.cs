/*
 * Shows a 24-hour time as two large labels flanked by minus and plus buttons. The constructor
 * builds the row and renders. Button clicks go through Change, which steps the time within its
 * day, renders and raises OnTimeSelected. SetTheme and SelectTime only store their value and
 * render again.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Time.Theme;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;

namespace Zaldenia.Android.Base.UI.Time
{
    /// <summary>
    /// Hour and minute, each with a minus and a plus button (minutes in steps of five). Every
    /// change raises OnTimeSelected with the date of the selected time kept.
    /// </summary>
    public class TimeView : LinearLayout
    {
        private const int MinuteStep = 5;

        private TimeTheme _theme = new TimeTheme();
        private DateTime _time = DateTime.Now;

        private readonly TextView _hours;
        private readonly TextView _minutes;
        private readonly TextView[] _buttons;

        public event EventHandler<DateTime> OnTimeSelected;

        public TimeView(Context context) : base(context)
        {
            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.Center);

            _hours = Label(context, 64);
            _minutes = Label(context, 64);

            // Order fixes the layout below: hour minus, hour plus, minute minus, minute plus.
            _buttons = new[]
            {
                Label(context, 40, "-", (s, e) => Change(TimeSpan.FromHours(-1))),
                Label(context, 40, "+", (s, e) => Change(TimeSpan.FromHours(1))),
                Label(context, 40, "-", (s, e) => Change(TimeSpan.FromMinutes(-MinuteStep))),
                Label(context, 40, "+", (s, e) => Change(TimeSpan.FromMinutes(MinuteStep)))
            };

            AddView(_buttons[0]);
            AddView(_hours);
            AddView(_buttons[1]);
            AddView(Label(context, 16, ":"));
            AddView(_buttons[2]);
            AddView(_minutes);
            AddView(_buttons[3]);

            // Must follow the label and button creation, since Render writes into all of them.
            Render();
        }

        public void SetTheme(TimeTheme theme)
        {
            _theme = theme ?? new TimeTheme();
            Render();
        }

        /// <summary>
        /// Shows the time without raising OnTimeSelected.
        /// </summary>
        public void SelectTime(DateTime time)
        {
            _time = time;
            Render();
        }

        /// <summary>
        /// Moves hour or minute within the same day, wrapping around midnight.
        /// </summary>
        private void Change(TimeSpan step)
        {
            // Wraps with a double modulo because C# % keeps the sign: 00:02 minus 5 minutes gives
            // -3, then -3 + 1440 = 1437, which is 23:57; 23:30 plus an hour gives 1470 % 1440 =
            // 30, which is 00:30. The int cast drops seconds.
            var minutes = ((int)(_time.TimeOfDay + step).TotalMinutes % 1440 + 1440) % 1440;
            // Rebuilding from the date keeps the day unchanged across midnight and zeroes seconds
            // and smaller parts.
            _time = _time.Date.AddMinutes(minutes);
            Render();
            OnTimeSelected?.Invoke(this, _time);
        }

        /// <summary>
        /// Reapplies every theme value on each call, so a theme swap and a time change both only
        /// need this.
        /// </summary>
        private void Render()
        {
            SetBackgroundColor(_theme.BackgroundColor);
            _hours.Text = _time.ToString("HH");
            _minutes.Text = _time.ToString("mm");

            foreach (var label in new[] { _hours, _minutes })
            {
                label.SetTextColor(_theme.SelectedColor);
                label.SetFont(_theme.HeaderTypeface);
            }

            foreach (var button in _buttons)
            {
                button.SetTextColor(_theme.SelectedColor);
            }
        }

        /// <summary>
        /// Width in dp, height fixed at 48dp; without a click handler the label is plain text, as
        /// for the hour, minute and colon labels.
        /// </summary>
        private static TextView Label(Context context, int widthDp, string text = null, EventHandler click = null)
        {
            var label = ViewBuilder.CreateView<TextView>(context, widthDp.DpToPx(), 48.DpToPx());
            label.Gravity = GravityFlags.Center;
            label.SetSize(24);
            label.Text = text;

            if (click != null)
            {
                label.Click += click;
            }

            return label;
        }
    }
}
