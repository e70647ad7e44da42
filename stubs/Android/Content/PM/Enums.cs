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

    /// <summary>Knows the other apps installed on the stand-in phone (Stubs.Phone).</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>The intent that starts the app's main screen; null when the app is not installed.</summary>
        public Intent GetLaunchIntentForPackage(string packageName) =>
            Stubs.Phone.InstalledPackages.Contains(packageName) ? new Intent(Intent.ActionMain) { Package = packageName } : null;
    }
}
