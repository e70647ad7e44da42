using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.BL
{
    /// <summary>
    /// A plain list entry: a value and its shown title.
    /// </summary>
    public class BaseListItem : IListItem
    {
        public string ListValue { get; set; }
        public string ListDisplayTitle { get; set; }
    }
}
