using System.Collections.Generic;
using System.Linq;
using Android.Webkit;
using Zaldenia.Core.FormBuilder;

namespace Zaldenia.Android.CoreElements.Common
{
    public static class Extensions
    {
        /// <summary>
        /// Every item of every section, in order, as one new list.
        /// </summary>
        public static List<TItem> GetAllItems<TItem>(this IEnumerable<Section<TItem>> sections) where TItem : SectionItem
        {
            return sections.Where(s => s?.Items != null).SelectMany(s => s.Items).ToList();
        }

        /// <summary>
        /// Shows an HTML string in the web view.
        /// </summary>
        public static void LoadHtml(this WebView webView, string html)
        {
            webView.LoadDataWithBaseURL(null, html ?? string.Empty, "text/html", "UTF-8", null);
        }
    }
}
