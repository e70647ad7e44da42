/*
 * Drives a single follow/unfollow button for one viewed user. Load must run first: it sets the
 * user, fetches the friendship list and only then builds the toggle command. The button text comes
 * from whether a friendship with that user exists and whether it is accepted. A toggle calls the
 * friendship controller; on success it updates the local list and raises FollowTextChanged with
 * the new text, and on a null result it shows an error dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels;

namespace CyveTo.Core.BL.Helpers
{
	public class FollowHelper : ITranslatable
	{
		private AppViewModel ViewModel { get; }
		public Account Account => AccountController.Instance.CurrentAccount;
		public User User { get; set; }
		public event System.EventHandler<string> FollowTextChanged;


		public List<Friendship> Friendships
		{
			get
			{
				return _friendships;
			}
			set
			{
				_friendships = value;
			}
		}

		List<Friendship> _friendships { get; set; }
		/// <summary>
		/// Returns the first friendship that CheckFriendship matches for the current account's user
		/// and the viewed user, or null when the list is not loaded or nothing matches.
		/// </summary>
		private Friendship Friendship => Friendships?.FirstOrDefault(q => q.CheckFriendship(Account.User?.Id, User?.Id));
		private bool HasFriendship => Friendship != null;
		private bool UsersAreFriends => HasFriendship && Friendship.Relation == RelationType.Accepted;

		[Translate("Common_Close")]
		public string T_Close { get; private set; }
		[Translate("Common_Follow_Requested")]
		public string T_Follow_Requested { get; private set; }
		[Translate("Common_Follow")]
		public string T_Follow { get; private set; }
		[Translate("Common_UnFollow")]
		public string T_UnFollow { get; private set; }
		[Translate("Common_UsersAreFriends")]
		public string T_UsersAreFriends { get; private set; }
		[Translate("Common_FollowError")]
		public string T_FollowError { get; private set; }
		[Translate("Common_UnFollowError")]
		public string T_UnFollowError { get; private set; }


		public FollowHelper(AppViewModel viewModel)
		{
			this.InternalSetTranslations();
			ViewModel = viewModel;
		}

		public async Task Load(User user)
		{
			User = user;
            Friendships = await FriendshipApiParser.Instance.GetAll();
            // The command is created only after the friendships are loaded, so its first text
            // already reflects the current relation.
            C_ToggleFollow = new CyveTo.Core.Commands.Command(DoToggleFollow) { Text = GetText() };
        }

		public ZaldeniaCommand C_ToggleFollow { get; set; }
		private void DoToggleFollow(object obj)
		{


			// A friendship that exists but is not accepted matches neither branch, so tapping
			// while a request is pending does nothing.
			if (!HasFriendship)
			{
				DoFollow();
			}
			else if (HasFriendship && UsersAreFriends)
			{
				DoUnFollow();
			}

		}

		/// <summary>
		/// async void, so the command returns at once; the list and text change only after
		/// AddFriend completes, and a null result counts as failure.
		/// </summary>
		private async void DoFollow()
		{
            var result = await FriendshipController.Instance.AddFriend(User);
            if(result != null)
            {
				Friendships.Add(result);
				UpdateText();
			}
			else
            {
				DialogController.RaiseDialog(string.Empty, T_FollowError, new DialogCancelCommand { Text = T_Close });
			} 
		}

		private async void DoUnFollow()
		{
            var result = await FriendshipController.Instance.RemoveFriend(Friendship);
            if(result != null)
            {
				// Removes the local entry whose Id matches the returned friendship rather than the
				// returned instance itself, so the match works even when the result is a different
				// object.
				Friendships.Remove(Friendships.FirstOrDefault(q => q.Id == result.Id));
				UpdateText();
			}
			else
            {
				DialogController.RaiseDialog(string.Empty, T_UnFollowError, new DialogCancelCommand { Text = T_Close });
			}
		}

		private void UpdateText()
		{
			// Does nothing until Load has created the command.
			if (C_ToggleFollow == null)
				return;

			C_ToggleFollow.Text = GetText();

			FollowTextChanged?.Invoke(this, C_ToggleFollow.Text);
		}

		/// <summary>
		/// No friendship gives Follow, a friendship that is not yet accepted gives
		/// Follow_Requested, and an accepted one gives UnFollow.
		/// </summary>
		private string GetText()
		{
            if (!HasFriendship)
				return T_Follow;
            else if (!UsersAreFriends)
				return T_Follow_Requested;
			else
                return T_UnFollow;
		}
	}
}
