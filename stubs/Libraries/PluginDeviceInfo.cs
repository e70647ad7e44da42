// Stand-in for Xam.Plugin.DeviceInfo and Xam.Plugin.Version: the fixed facts of the stand-in phone and the installed app.
using System;
using Plugin.DeviceInfo.Abstractions;
using Version.Plugin.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android,
        iOS
    }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
        global::System.Version VersionNumber { get; }
        string AppVersion { get; }
        string AppBuild { get; }
        string GenerateAppId();
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new PhoneDeviceInfo();

        private class PhoneDeviceInfo : IDeviceInfo
        {
            public Platform Platform => Platform.Android;
            /// <summary>
            /// Always Android 9.0 whatever the host runs; the plugin reports the real device's
            /// system version.
            /// </summary>
            public global::System.Version VersionNumber { get; } = new global::System.Version(9, 0);
            public string AppVersion => "1.0";
            public string AppBuild => "1";
            public string GenerateAppId() => Guid.NewGuid().ToString();
        }
    }
}

namespace Version.Plugin.Abstractions
{
    public interface IVersion
    {
        string Version { get; }
    }
}

namespace Version.Plugin
{
    public static class CrossVersion
    {
        public static IVersion Current { get; } = new AppVersion();

        private class AppVersion : IVersion
        {
            public string Version => global::Plugin.DeviceInfo.CrossDeviceInfo.Current.AppVersion;
        }
    }
}
