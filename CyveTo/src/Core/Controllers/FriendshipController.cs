/*
 * Sends friend requests from the current account's user and marks friendships as removed through
 * the friendship API, returning the API's result.
 */
using System;
using System.Threading.Tasks;
using CyveTo.Core.BL;
using CyveTo.Core.SAL;

namespace CyveTo.Core.Controllers
{
    public class FriendshipController
    {
        public static readonly FriendshipController Instance = new FriendshipController();

        public async Task<Friendship> AddFriend(User user)
        {
            // A new request starts as RelationType.Request, with the current user as requester and
            // a UTC creation time.
            var friendship = new Friendship()
            {
                Requester = AccountController.Instance.CurrentAccount.User,
                Receiver = user,
                Relation = RelationType.Request,
                Created = DateTime.Now.ToUniversalTime()
            };

            return await FriendshipApiParser.Instance.Store(friendship);
        }

        public async Task<Friendship> RemoveFriend(Friendship friendship)
        {
            // A fresh object carries the same id, parties and creation time with Relation set to
            // Removed, leaving the caller's friendship unchanged.
            var newFriendship = new Friendship()
            {
                Id = friendship.Id,
                Requester = friendship.Requester,
                Receiver = friendship.Receiver,
                Relation = RelationType.Removed,
                Created = friendship.Created
            };

            return await FriendshipApiParser.Instance.Remove(newFriendship);
        }
    }
}
