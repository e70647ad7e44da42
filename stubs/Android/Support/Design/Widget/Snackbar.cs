// Stand-in for Android.Support.Design.Widget.Snackbar (design library): a message bar put at the bottom of the screen's frame, with an optional action button.
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        static Snackbar shown;
        readonly ViewGroup parent;
        readonly TextView message;
        readonly Button action;

        Snackbar(ViewGroup parent, string text, int duration)
        {
            this.parent = parent;
            Duration = duration;
            var layout = new LinearLayout(parent.Context)
            {
                Orientation = Orientation.Horizontal,
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Bottom)
            };
            message = new TextView(parent.Context) { Text = text };
            action = new Button(parent.Context) { Visibility = ViewStates.Gone };
            layout.AddView(message);
            layout.AddView(action);
            View = layout;
        }

        /// <summary>The bar: a message TextView and an action Button.</summary>
        public View View { get; }

        public int Duration { get; set; }

        public bool IsShown => View.Parent != null;

        /// <summary>Finds the frame the bar goes into, walking up from the view to the window's top frame.</summary>
        public static Snackbar Make(View view, string text, int duration)
        {
            FrameLayout frame = null;
            for (var v = view; v != null; v = v.Parent)
            {
                frame = v as FrameLayout ?? frame;
            }
            if (frame == null)
            {
                throw new ArgumentException("No suitable parent found from the given view. Please provide a valid view.");
            }
            return new Snackbar(frame, text, duration);
        }

        /// <summary>A tap on the action runs the handler and dismisses the bar.</summary>
        public Snackbar SetAction(string text, Action<View> clickHandler)
        {
            action.Text = text;
            action.Visibility = string.IsNullOrEmpty(text) || clickHandler == null ? ViewStates.Gone : ViewStates.Visible;
            action.Click += (sender, e) =>
            {
                clickHandler?.Invoke(action);
                Dismiss();
            };
            return this;
        }

        public Snackbar SetActionTextColor(Color color)
        {
            action.SetTextColor(color);
            return this;
        }

        /// <summary>Replaces the bar on show, and goes after 1.5 s (short) or 2.75 s (long).</summary>
        public void Show()
        {
            shown?.Dismiss();
            shown = this;
            parent.AddView(View);
            if (Duration != LengthIndefinite)
            {
                Task.Delay(Duration == LengthShort ? 1500 : Duration == LengthLong ? 2750 : Duration).ContinueWith(t => Host.Post(Dismiss));
            }
        }

        public void Dismiss()
        {
            View.Parent?.RemoveView(View);
            if (shown == this)
            {
                shown = null;
            }
        }
    }
}
