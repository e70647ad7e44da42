/*
 * Runs the main feed: a pull-to-refresh, load-more list of captures, an add button and a filter
 * panel that slides over the list. DataLoaded copies ViewModel.Items into a local list that backs
 * the adapter. The copy is then kept in step through collection-change and property-change events,
 * with each update marshalled onto the UI thread. Load-more appends a null placeholder row, which
 * OnCollectionChanged strips once new items arrive. Scrolling pauses Glide image requests and
 * going idle resumes them. The filter panel's slide distance is the root height captured in the
 * first layout pass that reports a non-zero height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Zaldenia.Android.Base.UI;
using Zaldenia.Android.Base.UI.Lists.Adapters;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Animation.Animation;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Base;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using CyveTo.Droid.UI.Views;

namespace CyveTo.Droid.Screens.Fragments
{
    [ViewType(typeof(MainViewModel))]
    public class HomeFragment : AppFragment<MainViewModel>, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private RelativeLayout _view;
        private Zaldenia.Android.Lists.UI.RefreshableRecyclerView _list;
        private GenericRecyclerViewAdapter<Capture, CaptureViewHolder> _adapter;
        private AppButton _add;
        private FilterView _filterView;
        /// <summary>
        /// Local copy of ViewModel.Items shown by the adapter; while more items load it ends with a
        /// null placeholder, so it can differ from the view model's collection.
        /// </summary>
        private List<Capture> _items;
        /// <summary>
        /// Stays 0 until OnGlobalLayout sees a non-zero root height; ShowFilter uses it as the
        /// distance the panel travels.
        /// </summary>
        private int _viewHeight;


        public override void CustomizeView()
        {
            _view = ViewBuilder.CreateView<RelativeLayout>(Context, ViewBuilder.Match, ViewBuilder.Match);

            _list = ViewBuilder.CreateView<Zaldenia.Android.Lists.UI.RefreshableRecyclerView>(Context, ViewBuilder.Match, ViewBuilder.Match);
            _list.SetColorSchemeColors(Colors.Green, Colors.Blue, Colors.Blue5);
            // Detaching before attaching leaves exactly one subscription even if CustomizeView
            // runs again.
            _list.DoRefresh -= OnRefresh;
            _list.DoRefresh += OnRefresh;
            _list.DoLoadMore -= OnLoadMore;
            _list.DoLoadMore += OnLoadMore;
            // Pausing image loads while the list is dragged or settling avoids loading work
            // mid-fling; idle resumes it.
            var scrollListener = new GlideScrollChangeListener();
            scrollListener.OnChanged -= OnScrollChanged;
            scrollListener.OnChanged += OnScrollChanged;
            _list.List.AddOnScrollListener(scrollListener);
            _view.AddView(_list);

            _add = ViewBuilder.CreateView<AppButton>(Context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.AddCatch);
            _add.SetMargins(40.DpToPx(), 0, 40.DpToPx(), 20.DpToPx());
            _view.AddView(_add);
            _add.AlignToParent(ViewProperties.XAlign.Left, ViewProperties.YAlign.Bottom);

            // The panel covers the whole list and starts hidden; OnGlobalLayout parks it below the
            // bottom edge before making it visible.
            _filterView = ViewBuilder.CreateView<FilterView>(Context, ViewBuilder.Match, ViewBuilder.Match, ViewModel);
            _filterView.Visibility = ViewStates.Gone;
            _view.AddView(_filterView);

            View.AddView(_view);
            View.ViewTreeObserver.AddOnGlobalLayoutListener(this);
        }

        private void OnScrollChanged(object sender, GlideScrollChangeListener.OnScrollChangedEventArgs e)
        {
            switch (e.State)
            {
                case GlideScrollChangeListener.ScrollState.Dragging:
                case GlideScrollChangeListener.ScrollState.Settling:
                    Glide.With(this).PauseRequests();
                    break;
                case GlideScrollChangeListener.ScrollState.Idle:
                    Glide.With(this).ResumeRequests();
                    break;
            }
        }

        public override void OnDestroy()
        {
            Glide.With(this).PauseRequests();
            base.OnDestroy();
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            // The spinner is set on here and is turned off only when the Items property change
            // reaches OnPropertyChanged.
            _list.Refreshing = true;
            ViewModel.C_Update?.Execute();
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            (Activity as MainActivity).TopBar.SetFilter(true, () => { ViewModel.C_ToggleFilter?.Execute(); }, ViewModel.ShowFilter);

            // The copy lets a placeholder be appended without touching the view model's
            // collection.
            _items = ViewModel.Items.ToList();
            _adapter = new GenericRecyclerViewAdapter<Capture, CaptureViewHolder>(_items, x => new CaptureViewHolder(x, ViewModel, (MainActivity)Activity));
            _list.SetAdapter(_adapter);
            // Each handler is removed before being added, so repeated DataLoaded calls keep a
            // single subscription.
            ViewModel.Items.CollectionChanged -= OnCollectionChanged;
            ViewModel.Items.CollectionChanged += OnCollectionChanged;

            _add.SetCommand(ViewModel.C_CreateCapture);

            ViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModel.PropertyChanged += OnPropertyChanged;

            ViewModel.CaptureThumbnailFetched -= OnCaptureThumbnailFetched;
            ViewModel.CaptureThumbnailFetched += OnCaptureThumbnailFetched;

            ViewModel.UserThumbnailFetched -= OnUserThumbnailFetched;
            ViewModel.UserThumbnailFetched += OnUserThumbnailFetched;
        }

        /// <summary>
        /// Redraws the row of the capture whose thumbnail arrived; the position comes from
        /// ViewModel.Items, so it relies on the local copy listing captures in the same order.
        /// </summary>
        private void OnUserThumbnailFetched(object sender, Capture e)
        {
            Activity?.RunOnUiThread(() =>
            {
                _adapter?.NotifyItemChanged(ViewModel.Items.IndexOf(e));
            });
        }

        private void OnCaptureThumbnailFetched(object sender, Capture e)
        {
            Activity?.RunOnUiThread(() =>
            {
                _adapter?.NotifyItemChanged(ViewModel.Items.IndexOf(e));
            });
        }

        /// <summary>
        /// Appends a null placeholder row to the local list and notifies just that insertion, then
        /// asks the view model for the next page; the placeholder is removed in
        /// OnCollectionChanged.
        /// </summary>
        private void OnLoadMore(object sender, EventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                _items.Add(null);
                _adapter?.SetListItems(_items);
                _adapter?.NotifyItemInserted(_items.Count - 1);
            });
            ViewModel.C_LoadMore?.Execute();
        }

        /// <summary>
        /// Only e.NewItems is read: new captures are appended, then every null placeholder is
        /// removed. Indices are gathered first and removed from highest to lowest so one removal
        /// doesn't shift the next; nulls at 3 and 7 go as 7, then 3.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                if (e.NewItems != null)
                {
                    _items.AddRange(e.NewItems.OfType<Capture>());
                }

                var nullIndexes = new List<int>();
                for (var i = 0; i < _items.Count; i++)
                {
                    if (_items[i] == null) nullIndexes.Add(i);
                }

                foreach (var i in nullIndexes.OrderByDescending(x => x))
                    _items.RemoveAt(i);

                _adapter?.SetListItems(_items);
                _adapter?.NotifyDataSetChanged();
                // Reset after every collection change, including ones that load-more did not
                // trigger.
                _list.IsLoading = false;
            });
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        
        {
            Activity?.RunOnUiThread(() =>
            {
                switch (e.PropertyName)
                {
                    // A replaced Items collection is copied again and the change handler attached
                    // to it; this is also where the spinner started in OnRefresh stops.
                    case nameof(ViewModel.Items):
                        _items = ViewModel.Items.ToList();
                        _adapter?.SetListItems(_items);
                        _adapter?.NotifyDataSetChanged();
                        ViewModel.Items.CollectionChanged -= OnCollectionChanged;
                        ViewModel.Items.CollectionChanged += OnCollectionChanged;
                        _list.Refreshing = false;
                        break;
                    case nameof(ViewModel.ShowFilter):
                        // While the filter is open the list is disabled, the top bar shows a close
                        // icon and the panel slides in; closing reverses all three.
                        _list.Enabled = !ViewModel.ShowFilter;
                        (Activity as MainActivity)?.TopBar.SetFilterIcon(ViewModel.ShowFilter);
                        ShowFilter(ViewModel.ShowFilter);
                        break;
                }
            });
        }

        /// <summary>
        /// Showing passes _viewHeight then 0 and hiding passes the reverse, so the panel moves
        /// between just below the view and its top over 500 ms.
        /// </summary>
        private void ShowFilter(bool show)
        {
            if (show)
                _filterView.AnimateLayout(_viewHeight, 0, 500, "translationY");
            else
                _filterView.AnimateLayout(0, _viewHeight, 500, "translationY");
        }

        /// <summary>
        /// An early layout pass can report a height of 0, so the listener stays until a non-zero
        /// height arrives. It then removes itself and moves the panel just below the view, so a
        /// 1200 px root puts it at Y 1200, before showing it.
        /// </summary>
        public void OnGlobalLayout()
        {
            _viewHeight = View.Height;
            if (_viewHeight != 0)
            {
                View.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                _filterView.SetY(_viewHeight);
                _filterView.Visibility = ViewStates.Visible;
            }
        }
    }
}
