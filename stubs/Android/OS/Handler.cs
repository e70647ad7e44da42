// Stand-in for Android.OS.Handler (Mono.Android): only the type, which FingerprintManagerCompat.Authenticate names.
namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
    }
}
