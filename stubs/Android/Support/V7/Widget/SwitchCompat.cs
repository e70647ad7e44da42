// Stand-in for Android.Support.V7.Widget.SwitchCompat (support library): a two-state switch with its thumb and track tints.
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

        public ColorStateList ThumbTintList { get; set; }

        public ColorStateList TrackTintList { get; set; }
    }
}
