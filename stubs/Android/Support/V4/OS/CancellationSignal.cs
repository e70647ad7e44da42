// Stand-in for Android.Support.V4.OS.CancellationSignal (Xamarin.Android.Support.Compat).
namespace Android.Support.V4.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
    }
}
