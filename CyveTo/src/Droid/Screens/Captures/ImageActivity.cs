/*
 * Shows one image from the view model on its own screen. CreateUI builds the root layout, a top
 * bar over an image area, and installs it as the content view. DataLoaded then hands the zoom view
 * either a file path or raw bytes.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Interfaces.Content;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Captures;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.Views;
using Extensions = CyveTo.Core.BL.Extensions;

namespace CyveTo.Droid.Screens.Captures
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    [ViewType(typeof(ImageViewModel))]
    public class ImageActivity : BaseActivity<ImageViewModel>
    {
        #region Controls

        private LinearLayout _view;
        private AppTopBar _topBar;
        private ZoomView _zoom;

        #endregion

        /// <summary>
        /// A close button above the zoomable image.
        /// </summary>
        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            // The root is built here rather than inherited, so the screen holds only this vertical
            // stack.
            _view = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
            _view.Orientation = Orientation.Vertical;

            _topBar = ViewBuilder.CreateView<AppTopBar>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            // Finish is passed as a method group, so the close button ends this activity.
            _topBar.SetCloseScreen(Finish);
            _view.AddView(_topBar);

            // A height of 0 with weight 1 lets the zoom view take all height the top bar leaves.
            _zoom = ViewBuilder.CreateView<ZoomView>(this, ViewBuilder.Match, 0);
            _view.AddView(_zoom);
            _zoom.SetWeight(1);

            SetContentView(_view);
        }

        /// <summary>
        /// A non-blank path takes precedence over raw bytes; when both are absent nothing is set
        /// and the zoom view stays empty.
        /// </summary>
        protected override void DataLoaded()
        {
            if (!string.IsNullOrWhiteSpace(ViewModel.ImagePath))
            {
                // Paths pass through ToFullPath first, as the other capture screens do before
                // loading images.
                _zoom.SetImage(ViewModel.ImagePath.ToFullPath());
            }
            else if (ViewModel.Bytes != null)
            {
                _zoom.SetImage(ViewModel.Bytes);
            }
        }
    }
}
