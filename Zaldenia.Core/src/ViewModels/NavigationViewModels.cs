using System;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Core.ViewModels
{
    /// <summary>
    /// Lets a screen find the view model spawned for its navigation.
    /// </summary>
    public static class NavigationViewModels
    {
        /// <summary>
        /// The view model of the navigation with this id on the navigation stack, or null.
        /// </summary>
        public static ViewModel Find(Guid id)
        {
            return BaseNavigationController.Instance.Find(id);
        }
    }
}
