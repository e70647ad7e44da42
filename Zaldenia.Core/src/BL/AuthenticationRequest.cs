/*
 * Builds the device and app description sent when authenticating. All four fields come from device
 * plugins, and all four become "Unknown" if any lookup throws.
 */
using Plugin.DeviceInfo;
using Version.Plugin;
using Xamarin.Essentials;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace Zaldenia.Core.BL
{
    public class AuthenticationRequest
    {
        public AuthenticationRequest()
        {
            try
            {
                AppId = CrossDeviceInfo.Current.GenerateAppId();
                Platform = CrossDeviceInfo.Current.Platform.ToString();
				OsVersion = $"{DeviceInfo.Model} {CrossDeviceInfo.Current.VersionNumber}";
                // On Android the build is appended, so version "1.2" with build "34" gives
                // "1.2.34".
                AppVersion = CrossVersion.Current.Version + (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android ? "." + CrossDeviceInfo.Current.AppBuild : "");
			}
            catch
            {
                AppId = "Unknown";
                Platform = "Unknown";
                OsVersion = "Unknown";
                AppVersion = "Unknown";
            }
            
            if (Modules.IsDebug)
            {
                // The debug suffix is added even when AppVersion fell back to "Unknown".
                AppVersion += "[DEBUG]";
            }
        }
        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public string OsVersion { get; set; }
        public string Platform { get; set; }
    }
}
