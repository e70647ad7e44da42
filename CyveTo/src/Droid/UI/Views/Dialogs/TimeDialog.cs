/*
 * Hosts a TimeView that writes each picked time into a TimePickerSectionItem's Value, and the
 * caller's button runs the command with that Value. The view opens on the item's DateTime Value,
 * or on the current time when Value is not a DateTime.
 */
using System;
using Android.Content;
using Android.Widget;
using Zaldenia.Android.Base.UI.Time;
using Zaldenia.Android.Base.UI.Time.Theme;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.UI.Views.Dialogs
{
    public class TimeDialog : LinearLayout
    {
        AppButton _button;
        ZaldeniaCommand _command;
        TimePickerSectionItem _item;
        TimeView _time;
        TimeTheme _theme = new TimeTheme()
        {
            BackgroundColor = Android.Graphics.Color.White,
            HeaderTypeface = Fonts.Regular,
            SelectedColor = Colors.Green
        };

        public TimeDialog(Context context, object item, AppButton button, ZaldeniaCommand command) : base(context)
        {
            // If item is not a TimePickerSectionItem, _item is null and Init throws when it reads
            // Value.
            _item = item as TimePickerSectionItem;
            _button = button;
            _command = command;
            Init(context);
        }

        void Init(Context context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            Orientation = Orientation.Vertical;

            _time = new TimeView(context);
            _time.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            _time.SetTheme(_theme);
            _time.SetBackgroundColor(Android.Graphics.Color.White);
            _time.OnTimeSelected -= OnTimeSelected;
            _time.OnTimeSelected += OnTimeSelected;
            AddView(_time);
            // The time is selected after the view is added and its handler attached; a boxed
            // DateTime is shown as is, and anything else shows DateTime.Now.
            _time.SelectTime(_item.Value is DateTime ? (DateTime)_item.Value : DateTime.Now);

            // Detaching first keeps this dialog's handler on the caller's button only once.
            _button.Click -= OnButtonClick;
            _button.Click += OnButtonClick;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // Sends the last picked time, or the item's original Value if nothing was picked.
            _command?.Execute(_item.Value);
        }

        private void OnTimeSelected(object sender, DateTime e)
        {
            _item.Value = e;
        }
    }
}
