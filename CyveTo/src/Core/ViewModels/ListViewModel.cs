/*
 * Abstract base for view models that show an ObservableCollection list without paging. The list is
 * exposed to both IListViewModel interfaces, along with an item-tap command that subclasses
 * assign.
 */
using Zaldenia.Core;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.ViewModels.Contracts;
using CyveTo.Core.BL;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL.Contracts;
using CyveTo.Core.Commands;
using Zaldenia.Core.BL.Contracts;

namespace CyveTo.Core.ViewModels
{
    public abstract class ListViewModel<T> : AppViewModel, IListViewModel<T> where T : IListItem
    {
        private ObservableCollection<T> _items;

        public ObservableCollection<T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                // Setting a new collection raises change notifications for Items and HasItems,
                // which keeps bindings on HasItems current.
                _items = value;

                NotifyPropertyChanged("Items");
                NotifyPropertyChanged("HasItems");
            }
        }

        /// <summary>
        /// False both for a null collection and for an empty one.
        /// </summary>
        public bool HasItems => Items?.Any( ) ?? false;

        IEnumerable<T> IListViewModel<T>.Items => Items;

        /// <summary>
        /// Throws if Items is null, since Cast needs a source.
        /// </summary>
        IEnumerable<IListItem> IListViewModel.Items => Items.Cast<IListItem>();
        
        public string T_NoData { get; set; }

        public ZaldeniaCommand C_ItemTapped { get; protected set; }
    }
}
