/*
 * Launcher screen that shows a small white progress circle near the bottom of a full-screen layout
 * while the splash view model works. NoHistory keeps it out of the back stack, so Back from the
 * next screen does not return here.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.DAL;
using CyveTo.Core.ViewModels.Common;

namespace CyveTo.Droid.Screens.Common
{
    [Activity(Theme = "@style/AppTheme.BrandedLaunch", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    [ViewType(typeof(SplashViewModel))]
    public class SplashActivity : BaseSplashActivity<SplashViewModel>
    {
        private RelativeLayout _view;
        private CircleProgressView _loader;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            //Layout
            _view = ViewBuilder.CreateView<RelativeLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
            
            _loader = ViewBuilder.CreateView<CircleProgressView>(this, 30.DpToPx(), 30.DpToPx());
            _loader.SetThickness(2);
            _loader.Alpha = 0.6f;
            _loader.SetColor(Android.Graphics.Color.White);
            _view.AddView(_loader);
            // The circle is centred horizontally at the bottom, and the margin below raises it 150
            // dp.
            _loader.AlignToParent(ViewProperties.XAlign.Center, ViewProperties.YAlign.Bottom);
            _loader.SetMarginBottom(150.DpToPx());

            SetContentView(_view);
        }

        /// <summary>
        /// Left empty, so loaded data changes nothing on this screen.
        /// </summary>
        protected override void DataLoaded()
        {
            
        }

        protected override SplashViewModel GetViewModel()
        {
            // Uses the base class's view model when there is one, and otherwise asks AppData for a
            // splash view model for the current LanguageCode.
            return base.GetViewModel() ?? AppData.GetSplashViewModel(LanguageCode);
        }
    }
}
