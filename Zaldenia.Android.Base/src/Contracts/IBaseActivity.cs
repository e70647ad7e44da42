/*
 * Operations callers can invoke on any BaseActivity: back navigation, alerts, the loading dialog,
 * closing the navigation stack and permission requests.
 */
using Zaldenia.Core.Controllers;

namespace Zaldenia.Android.Base.Contracts
{
    public interface IBaseActivity
    {
        void OnBackPressed(bool force);
        void OnBackPressed();
        void ShowAlert(DialogRequestEventArgs args);
        void ShowLoader(OnIsLoadingChangedEventArgs args);
        void DismissLoader();
        void Close(object viewType);
        void Close();
        void RequestPermissions(RequestPermissionEventArgs args);
    }
}
