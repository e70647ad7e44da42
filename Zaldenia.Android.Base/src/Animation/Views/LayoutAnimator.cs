/*
 * Runs a float property animation on a view with ObjectAnimator; the animator is not returned, so
 * callers get no handle to cancel or chain it.
 */
using Android.Animation;
using Android.Views;

namespace Zaldenia.Android.Base.Animation.Views
{
    /// <summary>
    /// Runs one property animation on a view.
    /// </summary>
    public static class LayoutAnimator
    {
        public static void Start(View view, string propertyName, float from, float to, long duration)
        {
            var animator = ObjectAnimator.OfFloat(view, propertyName, from, to);
            animator.SetDuration(duration);
            animator.Start();
        }
    }
}
