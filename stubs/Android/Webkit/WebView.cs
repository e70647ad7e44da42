// Stand-in for Android.Webkit.WebView (Mono.Android): keeps the HTML or URL it was given; nothing is rendered.
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        /// <summary>The HTML last loaded.</summary>
        public string Html { get; private set; }

        public string Url { get; private set; }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Html = data;
            Url = baseUrl;
        }
    }
}
