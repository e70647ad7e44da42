namespace CyveTo.Core
{
    public enum FriendIcon
    {
        None,
        Follow,
        UnFollow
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
