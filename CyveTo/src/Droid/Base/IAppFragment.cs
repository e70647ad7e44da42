/*
 * Declares what a fragment must supply: its view model, and a hook that sets a title given the
 * MainActivity.
 */
using Android.OS;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.ViewModels;
using CyveTo.Droid.Screens.Common;
using ViewModel = Zaldenia.Core.ViewModels.ViewModel;

namespace CyveTo.Droid.Base
{
    public interface IAppFragment
    {
        ViewModel GetAppViewModel();

        void SetTitle(MainActivity activity);
    }
}
