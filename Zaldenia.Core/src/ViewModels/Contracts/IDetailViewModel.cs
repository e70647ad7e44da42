namespace Zaldenia.Core.ViewModels.Contracts
{
    /// <summary>
    /// A view model that shows one item of type T.
    /// </summary>
    public interface IDetailViewModel<T>
    {
    }
}
