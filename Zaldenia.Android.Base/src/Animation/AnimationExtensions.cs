using Android.Views;
using Zaldenia.Android.Base.Animation.Views;

namespace Zaldenia.Android.Animation.Animation
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Animates a float property of the view, e.g. "translationY", from one value to another.
        /// </summary>
        public static void AnimateLayout(this View view, float from, float to, long duration, string propertyName)
        {
            LayoutAnimator.Start(view, propertyName, from, to, duration);
        }
    }
}
