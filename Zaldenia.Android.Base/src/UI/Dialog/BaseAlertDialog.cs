using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Android.Base.Utils;

namespace Zaldenia.Android.Base.UI.Dialog
{
    /// <summary>
    /// Full-screen dialog on a themed overlay. BaseApplication looks for subclasses of this type
    /// to find the app's alert.
    /// </summary>
    public abstract class BaseAlertDialog : global::Android.App.Dialog
    {
        protected DialogTheme Theme { get; }

        /// <summary>
        /// The view the dialog's content is built into.
        /// </summary>
        protected FrameLayout Root { get; }

        protected BaseAlertDialog(Context context) : this(context, new DialogTheme())
        {
        }

        protected BaseAlertDialog(Context context, DialogTheme theme) : base(context)
        {
            Theme = theme ?? new DialogTheme();
            Root = new FrameLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            Root.SetBackgroundColor(Theme.OverlayColor);

            SetCancelable(false);
            SetContentView(Root);
        }

        protected static int DialogWidth => ScreenUtils.GetScreenWidth();

        protected static int DialogHeight => global::Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels;
    }
}
