// Stand-in for the phone itself: its app data folder, network state, position, other installed apps and fingerprint sensor, which the device or a caller sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Stubs
{
    public static class Phone
    {
        private static string _dataFolder = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The app's private data folder: settings, secure storage, local storage and the database live here.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                Directory.CreateDirectory(_dataFolder);
                return _dataFolder;
            }
            set { _dataFolder = value; }
        }

        public static bool IsConnected { get; set; } = true;

        /// <summary>
        /// The phone's position; null until the device sets one.
        /// </summary>
        public static Xamarin.Essentials.Location Location { get; set; }

        /// <summary>
        /// The package names of the other apps installed; none unless a caller adds them.
        /// </summary>
        public static HashSet<string> InstalledPackages { get; } = new HashSet<string>();

        /// <summary>
        /// The fingers enrolled on the fingerprint sensor; null while the phone has no sensor.
        /// </summary>
        public static HashSet<int> EnrolledFingers { get; set; }

        /// <summary>
        /// Who listens on the fingerprint sensor now, given each finger that touches it; null when nobody does.
        /// </summary>
        public static Action<int> SensorListener { get; set; }

        /// <summary>
        /// A finger touches the fingerprint sensor.
        /// </summary>
        public static void TouchSensor(int finger)
        {
            SensorListener?.Invoke(finger);
        }
    }

    /// <summary>
    /// A file of key and value lines in the data folder.
    /// </summary>
    internal static class KeyValueFile
    {
        private static readonly object Gate = new object();

        internal static Dictionary<string, string> Read(string fileName)
        {
            lock (Gate)
            {
                var path = Path.Combine(Phone.DataFolder, fileName);
                return File.Exists(path)
                    ? File.ReadAllLines(path).Select(i => i.Split('\t')).ToDictionary(i => i[0], i => Encoding.UTF8.GetString(Convert.FromBase64String(i[1])))
                    : new Dictionary<string, string>();
            }
        }

        internal static T Change<T>(string fileName, Func<Dictionary<string, string>, T> change)
        {
            lock (Gate)
            {
                var pairs = Read(fileName);
                var result = change(pairs);
                File.WriteAllLines(Path.Combine(Phone.DataFolder, fileName), pairs.Select(i => i.Key + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes(i.Value))));
                return result;
            }
        }
    }
}
