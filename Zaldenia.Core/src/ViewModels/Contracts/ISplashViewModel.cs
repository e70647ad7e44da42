namespace Zaldenia.Core.ViewModels.Contracts
{
    /// <summary>
    /// The view model of the launch screen, which loads the app and then navigates on.
    /// </summary>
    public interface ISplashViewModel
    {
    }
}
