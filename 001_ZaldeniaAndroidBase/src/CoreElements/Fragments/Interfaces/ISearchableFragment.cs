namespace Zaldenia.Android.CoreElements.Fragments.Interfaces
{
    /// <summary>
    /// A fragment whose list can be filtered by a search text.
    /// </summary>
    public interface ISearchableFragment
    {
        void Search(string text);
    }
}
