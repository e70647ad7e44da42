/*
 * Observable list that grows one page at a time. The constructor adds the first page and works out
 * the page count. LoadMore fetches the next page in the background through the supplied function,
 * appends only items whose ListValue is not already present, and hands those items to
 * OnItemsLoaded. A semaphore lets only one load run at a time. The base collection's
 * notifications, including IsLoading changes, are forwarded through the class's own
 * PropertyChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using CyveTo.Core.SAL.Responses;

namespace CyveTo.Core.BL.Helpers
{
    public class InfiniteScrollCollection<T> : ZaldeniaObservableCollection<T> where T : class, IListItem
    {
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLoading)));
            }
        }

        public Func<int, int, Task<ListResponse<T>>> LoadMoreFunc { get; }
        public Func<IEnumerable<T>, Task> OnItemsLoaded { get; }

        public int Page { get; set; }

        public int PageSize { get; }
        public int TotalPages { get; }

        SemaphoreSlim LoadMoreSemaphore { get; }

        /// <summary>
        /// Starts with the first page, which is also handed to onItemsLoaded.
        /// </summary>
        public InfiniteScrollCollection(ListResponse<T> firstPage, Func<int, int, Task<ListResponse<T>>> loadMoreFunc, Func<IEnumerable<T>, Task> onItemsLoaded)
        {
            LoadMoreFunc = loadMoreFunc;
            OnItemsLoaded = onItemsLoaded;
            LoadMoreSemaphore = new SemaphoreSlim(1, 1);
            // Pages are numbered from 1, so a first page that reports 0 is treated as page 1.
            Page = Math.Max(firstPage.Page, 1);
            PageSize = firstPage.PageSize;
            // Example: Total 45 with PageSize 20 gives ceil(2.25) = 3 pages; with PageSize 0 the
            // count equals the current page, so LoadMore fetches nothing more.
            TotalPages = PageSize > 0 ? (int)Math.Ceiling(firstPage.Total / (double)PageSize) : Page;
            ((INotifyPropertyChanged)this).PropertyChanged += Handle_PropertyChanged;

            AddRange(firstPage.List);
            OnItemsLoaded?.Invoke(firstPage.List);
        }

        void Handle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public void LoadMore()
        {
            Task.Run(async () =>
            {
                // Waits at most 50 ms for the semaphore; if a load is already running, the call
                // simply ends, so rapid scroll events do not queue duplicate loads.
                if (await this.LoadMoreSemaphore.WaitAsync(50))
                {
                    try
                    {
                        if (Page < TotalPages)
                        {
                            IsLoading = true;

                            // Page is advanced before the fetch and stays advanced even when the
                            // result is null.
                            var page = await LoadMoreFunc(++Page, PageSize);
                            if (page != null)
                            {
                                // Items already in the list, matched by ListValue, are skipped so
                                // that entries shifting between pages are not shown twice.
                                var existingIds = Items.Select(p => p.ListValue).ToArray();
                                var items = page.List.Where(i => !existingIds.Contains(i.ListValue)).ToList();
                                AddRange(items);

                                OnItemsLoaded?.Invoke(items);
                            }
                        }
                    }
                    finally
                    {
                        // Runs even if the fetch throws, so IsLoading is reset and later LoadMore
                        // calls are not blocked.
                        if (IsLoading)
                        {
                            IsLoading = false;
                        }
                        LoadMoreSemaphore.Release();
                    }
                }
            });
        }
    }
}
