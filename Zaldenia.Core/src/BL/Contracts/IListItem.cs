namespace Zaldenia.Core.BL.Contracts
{
    /// <summary>
    /// An entry of a list screen; ListValue identifies it, ListDisplayTitle is shown.
    /// </summary>
    public interface IListItem
    {
        string ListDisplayTitle { get; }
        string ListValue { get; }
    }
}
