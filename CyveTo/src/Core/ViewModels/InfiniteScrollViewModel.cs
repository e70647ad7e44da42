/*
 * Base for view models whose list pages in more items through an InfiniteScrollCollection. The
 * list is exposed to both IListViewModel interfaces, along with item-tap and load-more commands
 * that subclasses assign.
 */
using Zaldenia.Core;
using System.Collections.Generic;
using Zaldenia.Core.Adapters;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels.Contracts;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.BL.Helpers;
using System.Linq;
using Zaldenia.Core.BL.Contracts;

namespace CyveTo.Core.ViewModels
{
    public class InfiniteScrollViewModel<T> : AppViewModel, IListViewModel<T> where T : class, IListItem
    {
        private InfiniteScrollCollection< T > _items;

        public InfiniteScrollCollection<T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                // Replacing the collection raises change notifications for Items and HasItems;
                // changes inside the collection raise neither here.
                _items = value;

                NotifyPropertyChanged("Items");
                NotifyPropertyChanged("HasItems");
            }
        }

        public bool HasItems => Items?.Any() ?? false;

        IEnumerable<T> IListViewModel<T>.Items => Items;

        /// <summary>
        /// Cast throws if Items is still null, so Items must be set before this is read.
        /// </summary>
        IEnumerable<IListItem> IListViewModel.Items => Items.Cast<IListItem>();
        
        public string T_NoData { get; set; }

        public ZaldeniaCommand C_ItemTapped { get; protected set; }

        public ZaldeniaCommand C_LoadMore { get; protected set; }
    }
}
