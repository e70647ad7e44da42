/*
 * Builds an about screen: a scroll container holding a logo image, an HTML body and a
 * right-aligned version line. CustomizeView only creates and nests the views. DataLoaded fills
 * them from the view model, so it must run after CustomizeView has set the fields.
 */
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Zaldenia.Android.Base.UI.ScrollView;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI;

namespace CyveTo.Droid.Screens.Fragments
{
    [ViewType(typeof(AboutViewModel))]
    public class AboutFragment : AppFragment<AboutViewModel>
    {
        private BaseNestedScrollView _scroll;
        private ImageView _image;
        private WebView _html;
        private TextView _version;

        public override void CustomizeView()
        {
            _scroll = ViewBuilder.CreateView<BaseNestedScrollView>(Context, ViewBuilder.Match, ViewBuilder.Match);

            // The logo band is a fixed 175dp tall, whatever the drawable's own size.
            _image = ViewBuilder.CreateView<ImageView>(Context, ViewBuilder.Match, 175.DpToPx());

            _html = ViewBuilder.CreateView<WebView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _html.SetMargins(16.DpToPx());

            _version = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _version.Gravity = GravityFlags.Right;
            Zaldenia.Android.Base.Utils.TextUtils.SetSize(_version, 14);
            Zaldenia.Android.Base.Utils.TextUtils.SetFont(_version, Fonts.Light);
            _version.SetTextColor(Colors.Blue);
            _version.SetMargins(16.DpToPx(), 0);

            // Only the scroll container is attached to the fragment root, and the three children
            // are added to it in this order.
            _scroll.AddView(_image);
            _scroll.AddView(_html);
            _scroll.AddView(_version);
            View.AddView(_scroll);
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            _image.SetImageDrawable(Drawables.LogoAbout);
            // DisplayBody is handed to the web view as markup rather than set as plain text, so it
            // can carry formatting and links.
            _html.LoadHtml(ViewModel.DisplayBody);
            _version.Text = ViewModel.DisplayVersion;
        }
    }
}
