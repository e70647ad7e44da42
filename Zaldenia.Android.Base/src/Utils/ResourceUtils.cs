using Android.App;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;

namespace Zaldenia.Android.Base.Utils
{
    public static class ResourceUtils
    {
        /// <summary>
        /// A fresh, mutated drawable on every call, so a tint on one does not reach the others.
        /// </summary>
        public static Drawable GetDrawable(int resId)
        {
            return ContextCompat.GetDrawable(Application.Context, resId)?.Mutate();
        }
    }
}
