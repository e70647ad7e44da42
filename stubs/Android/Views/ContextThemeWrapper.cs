// Stand-in for Android.Views.ContextThemeWrapper (Mono.Android): the base of Activity.
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
    }
}
