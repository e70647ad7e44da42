// Stand-in for the phone itself: its app data folder, network state and position, which the device sets.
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
