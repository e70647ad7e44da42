using System;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    public class Friendship : ApiEntity
    {
        public User Requester { get; set; }
        public User Receiver { get; set; }
        public RelationType Relation { get; set; }
        public DateTime Created { get; set; }

        /// <summary>
        /// True when this friendship joins the two users, whichever of them asked.
        /// </summary>
        public bool CheckFriendship(string userId, string otherUserId)
        {
            return (Requester?.Id == userId && Receiver?.Id == otherUserId)
                || (Requester?.Id == otherUserId && Receiver?.Id == userId);
        }
    }
}
