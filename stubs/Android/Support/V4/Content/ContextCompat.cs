// Stand-in for Android.Support.V4.Content.ContextCompat (Xamarin.Android.Support.Compat): permission checks and resource drawables.
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);

        /// <summary>A drawable that only names its resource id; nothing is drawn.</summary>
        public static Drawable GetDrawable(Context context, int id) => new ResourceDrawable(id);

        sealed class ResourceDrawable : Drawable
        {
            readonly int id;

            public ResourceDrawable(int id)
            {
                this.id = id;
            }

            public override string ToString() => "drawable 0x" + id.ToString("x");
        }
    }
}
