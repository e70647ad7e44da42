/*
 * Tints a SwitchCompat's thumb and track from three colours each, matched against a fixed list of
 * state sets.
 */
using Android.Content.Res;
using Android.Support.V7.Widget;

namespace Zaldenia.Android.Base.Helpers
{
    public static class SwitchCompatExtensions
    {
        /// <summary>
        /// ColorStateList takes the first state set that matches, so disabled wins over checked,
        /// and the empty set catches every other state; colour arrays are read in this same order.
        /// </summary>
        private static readonly int[][] States =
        {
            new[] { -global::Android.Resource.Attribute.StateEnabled },
            new[] { global::Android.Resource.Attribute.StateChecked },
            new int[0]
        };

        /// <summary>
        /// Thumb and track colours, each given as { disabled, checked, unchecked }.
        /// </summary>
        public static void SetColors(this SwitchCompat view, int[] thumbColors, int[] trackColors)
        {
            view.ThumbTintList = new ColorStateList(States, thumbColors);
            view.TrackTintList = new ColorStateList(States, trackColors);
        }
    }
}
