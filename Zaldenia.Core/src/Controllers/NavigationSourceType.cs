namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// How a navigation is shown: View inside the current screen, Root as the new first screen,
    /// Security by restarting the app, the others as a new screen on top. Undefined marks a view
    /// model spawned outside navigation.
    /// </summary>
    public enum NavigationSourceType
    {
        Undefined,
        Default,
        View,
        Root,
        Inside,
        Security
    }
}
