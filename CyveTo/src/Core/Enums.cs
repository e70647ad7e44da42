namespace CyveTo.Core
{
    public enum FriendIcon
    {
        None,
        Follow,
        UnFollow,
        // Names the list view models use; a pending request or a friendship shows no icon.
        Plus = Follow,
        Friends = None,
        Request = None,
        Clock = Request
    }

    /// <summary>
    /// Explicit values keep the numbers stable if members are reordered.
    /// </summary>
    public enum RelationType
    {
        NotSet = 0,
        Request = 1,
        Accepted = 2,
        Ignored = 3,
        Removed = 4
    }
}
