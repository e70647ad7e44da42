using System.Collections.Generic;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.ViewModels.Contracts
{
    /// <summary>
    /// A view model that shows a list of items.
    /// </summary>
    public interface IListViewModel
    {
        IEnumerable<IListItem> Items { get; }
    }

    public interface IListViewModel<T> : IListViewModel where T : IListItem
    {
        new IEnumerable<T> Items { get; }
    }
}
