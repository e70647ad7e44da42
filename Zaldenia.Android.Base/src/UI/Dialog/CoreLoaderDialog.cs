using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.UI;

namespace Zaldenia.Android.Base.UI.Dialog
{
    /// <summary>
    /// Loading overlay: a spinner in the theme's main colour with an optional caption. It is not
    /// an alert, so BaseApplication never takes it for one.
    /// </summary>
    public class CoreLoaderDialog : global::Android.App.Dialog
    {
        private readonly TextView _text;

        /// <summary>
        /// The caption under the spinner; hidden when empty.
        /// </summary>
        public string Text
        {
            get => _text.Text;
            set
            {
                _text.Text = value;
                _text.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public CoreLoaderDialog(Context context) : this(context, new DialogTheme())
        {
        }

        public CoreLoaderDialog(Context context, DialogTheme theme) : base(context)
        {
            theme = theme ?? new DialogTheme();

            var root = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Match);
            root.Orientation = Orientation.Vertical;
            root.SetGravity(GravityFlags.Center);
            root.SetBackgroundColor(theme.OverlayColor);

            var spinner = ViewBuilder.CreateView<CircleProgressView>(context, 40.DpToPx(), 40.DpToPx());
            spinner.SetThickness(2);
            spinner.SetColor(theme.MainColor);

            _text = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Wrap, ViewBuilder.Wrap);
            _text.SetTextColor(theme.MainColor);
            _text.Visibility = ViewStates.Gone;

            root.AddView(spinner);
            root.AddView(_text);

            SetCancelable(false);
            SetContentView(root);
        }
    }
}
