/*
 * Supplies the splash and right-menu view models and clears cached state. The right-menu model is
 * built once and kept in a static property until ResetRightMenuViewModel drops it.
 */
using Zaldenia.Core.DL;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.ViewModels.Common;
using Zaldenia.Core.Controllers;

namespace CyveTo.Core.DAL
{
	internal static class AppData
	{
		public static SplashViewModel GetSplashViewModel(string languageCode)
		{
			// Reuses the view model passed with the last navigation if it is a SplashViewModel; if
			// any link in the chain is null or the model is another type, a new one is spawned.
			return BaseNavigationController.Instance?.LastNavigationResult?.NavigationParameters?.BaseViewModel as SplashViewModel
				?? ViewModelFactory.Instance.Spawn<SplashViewModel>(languageCode, NavigationSourceType.Undefined);
		}

		static RightMenuViewModel _rightMenuViewModel { get; set; }
		public static RightMenuViewModel GetRightMenuViewModel()
		{
			return _rightMenuViewModel ?? (_rightMenuViewModel = ViewModelFactory.Instance.Spawn<RightMenuViewModel>(null, NavigationSourceType.Undefined));
		}

		public static void ResetRightMenuViewModel()
		{
			_rightMenuViewModel = null;
		}

		public static void ClearCache()
		{
			Cache.ClearCache();
			ViewModelFactory.Instance.ClearCache();
			BaseNavigationController.Instance.ClearStack(false);
		}
	}
}
