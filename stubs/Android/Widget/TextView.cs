// Stand-in for Android.Widget.TextView, EditText and Button (Mono.Android): text, hint, colours, font and input settings, with text-change events.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Setting the text, by the code or by typing, raises TextChanged, as Android's text watchers do.</summary>
        public virtual string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? string.Empty;
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        public virtual string Hint { get; set; }

        /// <summary>
        /// Android takes the default text and hint colours from the theme; this stub starts both as
        /// black until they are set.
        /// </summary>
        public int CurrentTextColor { get; private set; } = Color.Black;

        public int CurrentHintTextColor { get; private set; } = Color.Black;

        /// <summary>The size last set, in its unit (TextSizeUnit).</summary>
        public float TextSize { get; private set; } = 14;

        public ComplexUnitType TextSizeUnit { get; private set; } = ComplexUnitType.Sp;

        public virtual Typeface Typeface { get; set; }

        public virtual GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public virtual InputTypes InputType { get; set; }

        public virtual TextUtils.TruncateAt Ellipsize { get; set; }

        public int MaxLines { get; private set; } = int.MaxValue;

        public bool SingleLine { get; private set; }

        public bool IncludeFontPadding { get; private set; } = true;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public virtual void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public virtual void SetHintTextColor(Color color)
        {
            CurrentHintTextColor = color;
        }

        public virtual void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSizeUnit = unit;
            // Android's TextSize getter gives pixels, converted from the unit; this stub keeps the
            // number as it was set.
            TextSize = size;
        }

        public virtual void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public virtual void SetSingleLine(bool singleLine)
        {
            SingleLine = singleLine;
            // Only the line limit changes here; Android's SetSingleLine also makes the text scroll
            // sideways and shows line breaks as spaces.
            MaxLines = singleLine ? 1 : int.MaxValue;
        }

        public virtual void SetIncludeFontPadding(bool includePad)
        {
            IncludeFontPadding = includePad;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>A tap toggles the check, then runs the click listeners.</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }
}
