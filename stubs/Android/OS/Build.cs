// Stand-in for Android.OS.Build, BuildVersionCodes, Environment and IBinder (Mono.Android).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in phone runs Android 9.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public enum BuildVersionCodes
    {
        P = 28
    }

    public class Environment : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }
}
