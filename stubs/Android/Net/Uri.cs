// Stand-in for Android.Net.Uri (Mono.Android): an immutable URI reference kept as its text.
namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp ?? "") + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));

        public static string Encode(string s) => s == null ? null : System.Uri.EscapeDataString(s);

        public string Scheme
        {
            get
            {
                var colon = text.IndexOf(':');
                return colon > 0 ? text.Substring(0, colon) : null;
            }
        }

        /// <summary>The decoded path: the whole text for a plain file path.</summary>
        public string Path => System.Uri.TryCreate(text, System.UriKind.Absolute, out var uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : text;

        public override string ToString() => text;
    }
}
