using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract partial class BaseFragment<T> where T : ViewModel, new()
    {
        /// <summary>
        /// The view model that navigation spawned for NavigationGuid, or null. A fragment made
        /// without navigation gets none until its host hands one over, so it never loads data of
        /// its own.
        /// </summary>
        protected virtual T GetViewModel()
        {
            return NavigationViewModels.Find(NavigationGuid) as T;
        }
    }
}
