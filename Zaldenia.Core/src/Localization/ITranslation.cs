namespace Zaldenia.Core.Localization
{
    /// <summary>
    /// One translated text: its key, the text and the two-letter language it is in.
    /// </summary>
    public interface ITranslation
    {
        string Key { get; }
        string Value { get; }
        string Language { get; }
    }
}
