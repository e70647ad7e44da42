using System;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract partial class BaseActivity<T> where T : ViewModel
    {
        /// <summary>
        /// The view model that navigation spawned for this screen's navigation guid, or null when
        /// the guid is missing or unknown.
        /// </summary>
        protected virtual T GetViewModel()
        {
            return Guid.TryParse(NavigationGuid, out var id) ? NavigationViewModels.Find(id) as T : null;
        }
    }
}
