using System;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Core.Commands
{
    /// <summary>
    /// Asks the platform for permissions; onResult gets the granted ones (None when declined), the
    /// view model and the request.
    /// </summary>
    public class RequestPermissionCommand<TViewModel> : ZaldeniaCommand where TViewModel : ViewModel
    {
        public RequestPermissionCommand(PermissionType types, TViewModel viewModel, Action<PermissionType, object, RequestPermissionEventArgs> onResult, LocationType locationType = LocationType.None)
            : base(p => Request(types, viewModel, onResult, locationType))
        {
        }

        private static void Request(PermissionType types, TViewModel viewModel, Action<PermissionType, object, RequestPermissionEventArgs> onResult, LocationType locationType)
        {
            var args = new RequestPermissionEventArgs { PermissionTypes = types, LocationType = locationType };
            args.Callback = granted => onResult?.Invoke(granted, viewModel, args);
            InteractionController.RequestPermission(viewModel, args);
        }
    }
}
