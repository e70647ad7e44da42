// Stand-in for Android.Support.V4.Widget.SwipeRefreshLayout and NestedScrollView (support library): pull-to-refresh and a vertical scroll container.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public int[] ColorSchemeColors { get; private set; }

        public event EventHandler Refresh;

        public void SetColorSchemeColors(params int[] colors)
        {
            ColorSchemeColors = colors;
        }

        /// <summary>What the device does for a pull-down: shows the spinner and runs the refresh listener, unless disabled or already refreshing.</summary>
        public void PullToRefresh()
        {
            if (!Enabled || Refreshing)
            {
                return;
            }
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context)
        {
        }
    }
}
