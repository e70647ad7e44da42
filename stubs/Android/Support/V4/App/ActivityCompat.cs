// Stand-in for Android.Support.V4.App.ActivityCompat (Xamarin.Android.Support.Compat): runtime permission requests.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public class ActivityCompat : Android.Support.V4.Content.ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // Always forwards to the activity; the real class also branches on the API level.
            activity.RequestPermissions(permissions, requestCode);
        }
    }
}
