// Stand-in for Xamarin.Essentials (SecureStorage, DeviceInfo.Model, Geolocation) on the stand-in phone; the served package throws off a phone.
using System.Threading.Tasks;
using Stubs;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Values kept in a file in the app data folder.
    /// </summary>
    public static class SecureStorage
    {
        private const string FileName = "SecureStorage.dat";

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(KeyValueFile.Read(FileName).TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            KeyValueFile.Change(FileName, i => i[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => KeyValueFile.Change(FileName, i => i.Remove(key));
    }

    public static class DeviceInfo
    {
        public static string Model => "Stand-in Phone";
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// The phone's position as the device set it; null while it has none.
    /// </summary>
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync() => Task.FromResult(Phone.Location);
    }
}
