// Stand-in for Android.Support.V7.App.AppCompatActivity (Xamarin.Android.Support.v7.AppCompat).
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    /// <summary>
    /// Adds none of the real class's AppCompat members.
    /// </summary>
    public class AppCompatActivity : FragmentActivity
    {
    }
}
