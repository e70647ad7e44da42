/*
 * A vertical layout holding a calendar that edits a DatePickerSectionItem in place. Each date the
 * user picks is written straight into the item's Value, and a click on the caller's button then
 * runs the command with that Value. The calendar opens on the item's date, or on the current time
 * when Value is not a DateTime.
 */
using System;
using Android.Content;
using Android.Widget;
using Zaldenia.Android.Base.UI.Calendar;
using Zaldenia.Android.Base.UI.Calendar.Theme;
using CalendarView = Zaldenia.Android.Base.UI.Calendar.CalendarView;
using Zaldenia.Core.Commands;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.UI.Views.Dialogs
{
    public class DateDialog : LinearLayout
    {
        Context _context;
        DatePickerSectionItem _item;
        AppButton _button;
        ZaldeniaCommand _command;
        CalendarView _calendar;
        /// <summary>
        /// Colours and fonts for the calendar, applied in Init before the first date is selected.
        /// </summary>
        CalendarTheme _theme = new CalendarTheme()
        {
            SelectedColor = Colors.Green,
            BackgroundColor = Android.Graphics.Color.White,
            NumberColor = Colors.Blue50,
            ArrowColor = Colors.Green,
            SelectedNumberColor = Android.Graphics.Color.White,
            TodayNumberColor = Colors.Green,
            TodayBorderColor = Colors.Green,
            LabelTypeface = Fonts.Medium,
            NumberTypeface = Fonts.Regular,
            HeaderTypeface = Fonts.Regular,
            Shape = CalendarTheme.DayShape.Circle

        };

        public DateDialog(Context context, object item, AppButton button, ZaldeniaCommand command) : base(context)
        {
            // If item is not a DatePickerSectionItem, _item is null and Init throws when it reads
            // Value.
            _item = item as DatePickerSectionItem;
            _button = button;
            _command = command;
            // The fields must be set before Init, which reads _item and subscribes to _button.
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            Orientation = Orientation.Vertical;

            _calendar = new CalendarView(_context);
            _calendar.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            _calendar.Resize = true;
            _calendar.SetTheme(_theme);
            _calendar.DisableHeader();
            _calendar.OnDateSelected -= OnDateSelected;
            _calendar.OnDateSelected += OnDateSelected;
            // A boxed DateTime Value is used as is; null or any other type falls back to
            // DateTime.Now.
            _calendar.SelectDate(_item.Value is DateTime ? (DateTime)_item.Value : DateTime.Now, false);
            AddView(_calendar);

            // Detaching first keeps this dialog's handler on the caller's button only once;
            // handlers of other dialog instances on the same button stay attached.
            _button.Click -= OnButtonClick;
            _button.Click += OnButtonClick;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // Sends the last picked date, or the item's original Value if nothing was picked.
            _command?.Execute(_item.Value);
        }

        private void OnDateSelected(object sender, DateTime e)
        {
            _item.Value = e;
        }
    }
}
