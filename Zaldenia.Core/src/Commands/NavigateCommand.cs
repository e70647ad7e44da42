using System;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Core.Commands
{
    /// <summary>
    /// Navigates from the sender to a view model type, passing the execute parameter on.
    /// </summary>
    public class NavigateCommand : ZaldeniaCommand
    {
        public NavigateCommand(ViewModel sender, Type viewModelType)
            : base(p => BaseNavigationController.Instance.Navigate(sender, viewModelType, p, NavigationSourceType.Default))
        {
        }
    }

    public class NavigateCommand<TViewModel> : NavigateCommand where TViewModel : ViewModel
    {
        public NavigateCommand(ViewModel sender)
            : base(sender, typeof(TViewModel))
        {
        }
    }
}
