using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract partial class BaseFragment<T> where T : ViewModel, new()
    {
        /// <summary>
        /// The view model that navigation spawned for NavigationGuid; a fragment created without
        /// navigation gets a new one.
        /// </summary>
        protected virtual T GetViewModel()
        {
            return NavigationViewModels.Find(NavigationGuid) as T ?? new T();
        }
    }
}
