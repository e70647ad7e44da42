namespace Zaldenia.Android.Lists.UI.States
{
    /// <summary>
    /// Whether a refreshable list is waiting for more items.
    /// </summary>
    public enum ListState
    {
        Idle,
        LoadingMore
    }
}
