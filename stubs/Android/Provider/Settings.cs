// Stand-in for Android.Provider.Settings and MediaStore (Mono.Android): secure settings of the stand-in phone.
using System.Collections.Generic;
using Android.Content;

namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        public sealed class Secure : Java.Lang.Object
        {
            public const string LocationMode = "location_mode";

            /// <summary>The phone's secure settings; the device may change them. Location mode 3 is high accuracy.</summary>
            public static readonly Dictionary<string, int> Values = new Dictionary<string, int> { [LocationMode] = 3 };

            public static int GetInt(ContentResolver cr, string name, int def) => Values.TryGetValue(name, out var value) ? value : def;
        }
    }

    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
