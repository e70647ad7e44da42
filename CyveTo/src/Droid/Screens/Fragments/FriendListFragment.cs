/*
 * Extends the shared user list with a button anchored to the overlay's bottom edge that runs the
 * view model's add-mate command. AddOverlay creates the button hidden, and DataLoaded shows it
 * only after binding its command.
 */
using Android.Views;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.Screens.Fragments
{
    [ViewType(typeof(FriendListViewModel))]
    public class FriendListFragment : UserListFragment<FriendListViewModel>
    {
        private AppButton _search;

        public override void AddOverlay()
        {
            _search = ViewBuilder.CreateView<AppButton>(Context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Default);
            // Kept hidden until DataLoaded binds a command, so it cannot be tapped before then.
            _search.Visibility = ViewStates.Gone;
            _search.SetMargins(40.DpToPx(), 0, 40.DpToPx(), 20.DpToPx());
            Overlay.AddView(_search);
            _search.AlignToParent(ViewProperties.XAlign.Left, ViewProperties.YAlign.Bottom);
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            FriendshipChangedDelete = true;
            _search.SetCommand(ViewModel.C_AddMate);
            _search.Visibility = ViewStates.Visible;
        }
    }
}
