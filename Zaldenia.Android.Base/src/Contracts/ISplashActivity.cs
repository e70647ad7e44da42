namespace Zaldenia.Android.Base.Contracts
{
    /// <summary>
    /// Marks the launcher screen that loads the app before the first navigation.
    /// </summary>
    public interface ISplashActivity : IBaseActivity
    {
    }
}
