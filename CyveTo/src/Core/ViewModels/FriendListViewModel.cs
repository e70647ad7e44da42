/*
 * Shows the accepted friendships as a list of users, filtered by a search term and sorted by name,
 * and offers a command that navigates to the add-friend screen. Load runs the base load and then
 * Reload, which fetches all friendships into Friendships, rebuilds the list through DoSearch with
 * the current term and then loads user images. DoSearch reads only the cached Friendships, so a
 * new term filters the list without another fetch.
 */
using System.Threading.Tasks;
using CyveTo.Core.BL;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels.Helpers;
using CyveTo.Core.ViewModels;
using System.Linq;
using CyveTo.Core.BL.Helpers;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;

namespace CyveTo.Core.ViewModels.Users
{
    public class FriendListViewModel : UserListViewModel
    {
        #region Load

        protected override async Task Load()
        {
            await base.Load();
            await Reload();
        }

        public override async Task Reload()
        {
            // Set before the try so that the finally clears it even when base.Reload or the fetch
            // throws.
            IsLoading = true;

            try
            {
                await base.Reload();

                Friendships = await FriendshipApiParser.Instance.GetAll();
                // Re-applies the current filter to the freshly loaded friendships.
                DoSearch( SearchTerm );

                if( HasItems )
                    LoadUserImages();
            }
            finally
            {
                if ( IsLoading )
                {
                    IsLoading = false;
                }
            }
        }

        #endregion

        #region Commands

        protected override void CreateCommands()
        {
            base.CreateCommands( );

            C_AddMate = new NavigateCommand< AddFriendViewModel >( this )
            {
                Text = T_AddMates
            };
        }

        public ZaldeniaCommand C_AddMate { get; private set; }


        #endregion

        #region Friendship & Follow

        protected override void DoSearch( object obj ) //DoSearch
        {
            SearchTerm = obj as string;
            // Only accepted friendships are listed, showing the receiver with an unfollow icon.
            var users = Friendships?.Where( q => q.Relation == RelationType.Accepted ).Select( q =>
            {
                // The icon is written onto the cached Receiver object itself, so every rebuild
                // sets it again on the same instances.
                q.Receiver.FriendIcon = FriendIcon.UnFollow;
                return q.Receiver;
            } );

            // A null, empty or whitespace term skips filtering and shows every accepted friend;
            // when Friendships is null, Items becomes null.
            if ( !string.IsNullOrWhiteSpace( SearchTerm ) )
                users = users?.Where( q => q.Matches( SearchTerm ) );

            // Sorted by first name, then last name.
            Items = users?.OrderBy( q => q.FirstName ).ThenBy( q => q.LastName ).ToObservableCollection();
        }

        protected override void DoUnFollowSuccess( User user )
        {
            // Refreshes from the cached friendships; they are not fetched again here.
            DoSearch( SearchTerm );
        }

        #endregion

        #region Translations

        public string T_AddMates { get; private set; }

        #endregion
    }
}
