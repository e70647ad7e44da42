using System;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Tells the screens when a view model starts or stops loading.
    /// </summary>
    public static class LoadingStatusController
    {
        public static event EventHandler<OnIsLoadingChangedEventArgs> OnIsLoadingChanged;

        internal static void RaiseIsLoadingChanged(object sender, bool isLoading)
        {
            OnIsLoadingChanged?.Invoke(sender, new OnIsLoadingChangedEventArgs { IsLoading = isLoading });
        }
    }
}
