namespace Zaldenia.Core.ViewModels.Contracts
{
    /// <summary>
    /// A class whose T_ and [Translate] properties InternalSetTranslations fills.
    /// </summary>
    public interface ITranslatable
    {
    }
}
