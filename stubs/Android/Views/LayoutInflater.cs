// Stand-in for Android.Views.LayoutInflater (Mono.Android): only its context is used; the code builds views itself.
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public virtual Context Context { get; }
    }
}
