namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Close closes the current screen, CloseViewType every screen above the one of a view type;
    /// SystemBack and UserRequest act as the back key.
    /// </summary>
    public enum BackRequestType
    {
        Close,
        CloseViewType,
        SystemBack,
        UserRequest
    }
}
