// Stand-in for Android.Content.PM (Mono.Android): manifest enums, the permission grant state and the package manager.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    /// <summary>The stand-in phone has no other apps installed.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public Intent GetLaunchIntentForPackage(string packageName) => null;
    }
}
