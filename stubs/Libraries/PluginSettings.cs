// Stand-in for Xam.Plugins.Settings: values kept in a file in the app data folder.
using System.Globalization;
using Plugin.Settings.Abstractions;
using Stubs;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>
        /// Only the int pair; the plugin's ISettings also has other value types, Remove, Clear and
        /// Contains.
        /// </summary>
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        private class FileSettings : ISettings
        {
            public int GetValueOrDefault(string key, int defaultValue, string fileName = null)
            {
                return KeyValueFile.Read(fileName ?? "Settings.dat").TryGetValue(key, out var value)
                    ? int.Parse(value, CultureInfo.InvariantCulture)
                    : defaultValue;
            }

            public bool AddOrUpdateValue(string key, int value, string fileName = null)
            {
                return KeyValueFile.Change(fileName ?? "Settings.dat", i =>
                {
                    i[key] = value.ToString(CultureInfo.InvariantCulture);
                    return true;
                });
            }
        }
    }
}
