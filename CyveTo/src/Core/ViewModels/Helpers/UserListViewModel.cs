/*
 * Serves as the base for user lists that keep a search term and the current user's friendships,
 * and that offer commands to open a user, follow or unfollow, and search. A tap on the follow
 * command looks up the matching friendship in Friendships to choose between DoFollow and
 * DoUnFollow. Each of these awaits FriendshipController, updates Friendships and the user's
 * FriendIcon, raises UserFriendshipChanged and shows a snackbar. LoadUserImages starts thumbnail
 * fetches without awaiting them. Subclasses supply DoSearch and can react to an unfollow through
 * DoUnFollowSuccess.
 */
using Zaldenia.Android.Base.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using CyveTo.Core.BL;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Droid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CyveTo.Core.ViewModels.Helpers
{
    public abstract class UserListViewModel : ListViewModel<User>
    {
        #region Members

        string _searchTerm;
        public string SearchTerm
        {
            get { return _searchTerm; }
            set { _searchTerm = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// May be null until a subclass sets it; DoToggleFollow reads it with a null-conditional,
        /// and DoFollow creates the list on its first successful follow.
        /// </summary>
        public List<Friendship> Friendships { get; set; }

        public event EventHandler<User> UserThumbnailFetched;
        public event EventHandler<User> UserFriendshipChanged;

        #endregion

        #region Constructors

        public UserListViewModel() : base()
        {
            IsCacheable = false;
        }

        #endregion

        /// <summary>
        /// Returns before any fetch finishes, because the tasks are never awaited. ToArray
        /// enumerates Items at call time, so users added later get no thumbnail unless this runs
        /// again.
        /// </summary>
        protected async void LoadUserImages()
        {
            var imageTasks = Items.Select(i => Task.Run(() =>
            {
                // Each finished thumbnail fetch raises UserThumbnailFetched so only that row needs
                // redrawing.
                UserController.Instance.FetchThumbnail(i).ContinueWith(t =>
                {
                    if (t.IsCompletedSuccessfully)
                    {
                        i.ThumbnailLoaded = t.Result;

                        UserThumbnailFetched?.Invoke(this, i);
                    }

                    return t;
                });
            })).ToArray();
        }

        #region Search

        /// <summary>
        /// C_Search passes its raw command parameter here, so each subclass decides how to read it
        /// and how to filter.
        /// </summary>
        protected abstract void DoSearch(object obj);

        #endregion

        #region Commands

        public ZaldeniaCommand C_ToggleFollow { get; private set; }
        public ZaldeniaCommand C_Search { get; private set; }

        [Translate("Common_FollowError")]
        public string T_FollowError { get; private set; }
        [Translate("Common_UnFollowError")]
        public string T_UnFollowError { get; private set; }
        [Translate("Common_SearchPlaceholder")]
        public string T_Placeholder { get; private set; }
        [Translate("Common_FollowSuccess")]
        public string T_FollowSuccess { get; private set; }
        [Translate("Common_UnFollowSuccess")]
        public string T_UnFollowSuccess { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            // Runs after base.CreateCommands, so this handler replaces any C_ItemTapped the base
            // may have assigned.
            C_ItemTapped = new Commands.Command(DoItemTapped);
            C_ToggleFollow = new Commands.Command(DoToggleFollow);
            C_Search = new Commands.Command(DoSearch) { Text = T_Placeholder };
        }

        /// <summary>
        /// Arguments that are not a User are ignored; the detail view receives the user's id
        /// together with the flag true.
        /// </summary>
        void DoItemTapped(object obj)
        {
            if (obj is User user)
            {
                Navigate<DetailViewModel>(new Tuple<string, bool>(user.Id, true));
            }
        }

        async void DoToggleFollow(object obj)
        {
            var user = obj as User;
            if (user == null)
                return;

            // Users cannot follow or unfollow themselves.
            if (user.Id == Account.User?.Id)
                return;

            // With no friendship the tap follows; only an accepted friendship is removed. Any
            // other relation, such as a pending request, does nothing.
            var owningFriendship = Friendships?.FirstOrDefault(q => q.CheckFriendship(Account.User?.Id, user.Id));

            // Matching uses CheckFriendship with the signed-in user's id and the tapped user's id,
            // and the first match wins. For example, if Friendships is null, owningFriendship is
            // null, so the tap follows.
            if (owningFriendship == null)
            {
                DoFollow(user);
            }
            else if (owningFriendship.Relation == RelationType.Accepted)
            {
                DoUnFollow(owningFriendship, user);
            }
        }

        async void DoFollow(User user)
        {
            // A null result is treated as failure: the local list and the icon stay unchanged and
            // only the error snackbar is shown.
            var responseFriendship = await FriendshipController.Instance.AddFriend(user);

            if (responseFriendship == null)
            {
                // The snackbar style is built from the navigation bar height, and the same style
                // is used for all four messages in this class.
                InteractionController.Snackbar(this, T_FollowError, duration: SnackbarDuration.Short, style: new Droid.SnackbarStyle(ScreenUtils.GetNavigationBarHeight()));
            }
            else
            {
                if (Friendships == null)
                {
                    Friendships = new List<Friendship>();
                }

                // The new friendship is stored locally so the next tap finds it without reloading.
                Friendships.Add(responseFriendship);

                // The icon shows Friends when the server accepts at once, otherwise a pending
                // request.
                user.FriendIcon = responseFriendship.Relation == RelationType.Accepted ? FriendIcon.Friends : FriendIcon.Request;

                UserFriendshipChanged?.Invoke(this, user);

                InteractionController.Snackbar(this, T_FollowSuccess, duration: SnackbarDuration.Short, style: new Droid.SnackbarStyle(ScreenUtils.GetNavigationBarHeight()));
            }
        }

        async void DoUnFollow(Friendship friendship, User user)
        {
            // Friendships cannot be null on the success path, because this friendship was found in
            // that list by DoToggleFollow.
            var responseFriendship = await FriendshipController.Instance.RemoveFriend(friendship);

            if (responseFriendship == null)
            {
                InteractionController.Snackbar(this, T_UnFollowError, duration: SnackbarDuration.Short, style: new Droid.SnackbarStyle(ScreenUtils.GetNavigationBarHeight()));
            }
            else
            {
                // The local copy is matched by id, since the server response is a different object
                // from the stored one.
                Friendships.Remove(Friendships.FirstOrDefault(q => q.Id == responseFriendship.Id));

                // After removal no friendship matches this user, so the next tap on the follow
                // command follows again.
                user.FriendIcon = FriendIcon.Follow;

                UserFriendshipChanged?.Invoke(this, user);

                InteractionController.Snackbar(this, T_UnFollowSuccess, duration: SnackbarDuration.Short, style: new Droid.SnackbarStyle(ScreenUtils.GetNavigationBarHeight()));

                // Subclasses can react after a successful unfollow, for example to remove the user
                // from the list.
                DoUnFollowSuccess(user);
            }
        }

        /// <summary>
        /// Empty by default; it is called only after a successful unfollow, once the list, the icon
        /// and the event are already updated.
        /// </summary>
        protected virtual void DoUnFollowSuccess(User user) { }

        #endregion
    }
}
