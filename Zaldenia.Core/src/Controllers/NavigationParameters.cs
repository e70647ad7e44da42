using System;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// One navigation: its id, how it is shown, the view type the screen is found by and the
    /// spawned view model.
    /// </summary>
    public class NavigationParameters
    {
        public Guid ID { get; set; }
        public NavigationSourceType SourceType { get; set; }
        public object ViewType { get; set; }
        public ViewModel BaseViewModel { get; set; }
    }
}
