/*
 * Hosts the add-friend user list in its own activity by placing a private UserListFragment
 * subclass into the root view. The activity loads the view model and then pushes it into the
 * fragment through DoDataLoaded, so the fragment does no loading itself.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Zaldenia.Core.Attributes;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.ViewHolder.ListItems;

namespace CyveTo.Droid.Screens.Users
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    [ViewType(typeof(AddFriendViewModel))]
    public class AddFriendActivity : AppActivity<AddFriendViewModel>
    {
        private AddFriendFragment _fragment;


        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            base.CreateUI(savedInstanceState);
            EnabledLoader = false;

            _fragment = new AddFriendFragment();
            SupportFragmentManager.BeginTransaction().Replace(View.Id, _fragment).Commit();
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            _fragment.DoDataLoaded(ViewModel);
        }

        private class AddFriendFragment : UserListFragment<AddFriendViewModel>
        {
            /// <summary>
            /// ViewModel is assigned before DataLoaded runs, so the list binds to the model the
            /// activity loaded.
            /// </summary>
            public void DoDataLoaded(AddFriendViewModel viewModel)
            {
                ViewModel = viewModel;
                DataLoaded();
            }
        }
    }
}
