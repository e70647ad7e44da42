namespace Zaldenia.Core
{
    /// <summary>
    /// A module that takes the framework's debug lines; the loaded one is Modules.Debug.
    /// </summary>
    public interface IDebugModule
    {
        void WriteLine(DebugEntity entity);
    }
}
