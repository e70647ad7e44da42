/*
 * Searches user profiles for the add-friend screen. Load fetches the signed-in user's friendships
 * after the base data. DoSearch then debounces the typed term, queries the profile search, and
 * tags each result with a friend icon computed from those friendships before loading user images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyveTo.Core.BL;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels.Helpers;
using CyveTo.Core.BL.Helpers;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;

namespace CyveTo.Core.ViewModels.Users
{
    public class AddFriendViewModel : UserListViewModel
    {
        #region Load

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                await base.Load();
                Friendships = await FriendshipApiParser.Instance.GetAll();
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

        #region Friendship & Follow

        protected override async void DoSearch( Object obj ) //DoSearch
        {
            // A non-string argument leaves SearchTerm null, which clears Items below.
            SearchTerm = obj as String;

            if ( String.IsNullOrWhiteSpace( SearchTerm ) )
            {
                Items = null;
                return;
            }

            // Debounce: after 500 ms, only the call whose term still matches SearchTerm goes on.
            // For example, typing "an" then "ann" quickly drops the "an" search.
            await Task.Delay( 500 );

            if ( SearchTerm != obj.ToString() )
                return;

            try
            {
                IsLoading = true;
                var result = await ProfileApiParser.Instance.Search( SearchTerm, 1, 30 );

                // Select is lazy, so the icons are assigned only when ToObservableCollection
                // enumerates the results.
                var resultUsers = result?.List?.Select( q =>
                {
                    if ( q.Id == Account.User?.Id )
                    {
                        q.FriendIcon = FriendIcon.None;
                        return q;
                    }
                    var friendship = Friendships?.FirstOrDefault( p => p.CheckFriendship( Account.User?.Id, q.Id ) );
                    // No friendship gives Plus, an accepted one gives None, and any other relation
                    // gives Clock. The user's own profile, handled above, always gets None.
                    q.FriendIcon = friendship == null ? FriendIcon.Plus :
                        friendship.Relation == RelationType.Accepted ? FriendIcon.None : FriendIcon.Clock;
                    return q;
                } );

                Items = resultUsers?.ToObservableCollection();
                if ( HasItems ) LoadUserImages();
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
    }
}
