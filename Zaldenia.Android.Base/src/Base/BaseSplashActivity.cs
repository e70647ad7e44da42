/*
 * Base for splash activities whose view model also implements ISplashViewModel; it turns off the
 * loading dialog and exposes the device language.
 */
using Android.OS;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.ViewModels.Contracts;
using Java.Util;

namespace Zaldenia.Android.Base.Base
{
    public abstract class BaseSplashActivity<T> : BaseActivity<T>, ISplashActivity where T : ViewModel, ISplashViewModel, new()
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Set after base.OnCreate has started LoadData, which still works because ShowLoader
            // reads the flag when its UI callback runs.
            EnabledLoader = false;
        }

        protected string LanguageCode
        {
            get => Locale.Default.Language;
        }
    }
}
