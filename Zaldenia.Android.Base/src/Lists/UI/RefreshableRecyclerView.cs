/*
 * Wraps a vertical RecyclerView in a pull-to-refresh layout and relays its pull as DoRefresh. A
 * scroll listener notices a downward scroll that reaches the bottom and raises DoLoadMore once,
 * then IsLoading stays set until the owner clears it or the adapter observer sees the whole data
 * set change. SetAdapter resets that state and attaches the observer to each new adapter.
 */
using System;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Zaldenia.Android.Lists.UI.States;
using Zaldenia.Android.UI;

namespace Zaldenia.Android.Lists.UI
{
    /// <summary>
    /// Pull-to-refresh list that asks for more items once scrolled to its end.
    /// </summary>
    public class RefreshableRecyclerView : SwipeRefreshLayout
    {
        public RecyclerView List { get; }

        public ListState State { get; private set; } = ListState.Idle;

        /// <summary>
        /// Set when DoLoadMore is raised; cleared when the owner sets it back or the adapter's whole
        /// data set changes (a page arrived, even an empty one, or the list was replaced).
        /// </summary>
        public bool IsLoading
        {
            get => State == ListState.LoadingMore;
            set => State = value ? ListState.LoadingMore : ListState.Idle;
        }

        public event EventHandler DoRefresh;
        public event EventHandler DoLoadMore;

        public RefreshableRecyclerView(Context context) : base(context)
        {
            // The linear manager gives a vertical list, which the end check in EndListener relies
            // on.
            List = new RecyclerView(context) { LayoutParameters = new LayoutParams(ViewBuilder.Match, ViewBuilder.Match) };
            List.SetLayoutManager(new LinearLayoutManager(context));
            List.AddOnScrollListener(new EndListener(this));
            AddView(List);

            // Relays the layout's own Refresh as DoRefresh with this view as sender; the refresh
            // spinner is not changed here.
            Refresh += (sender, e) => DoRefresh?.Invoke(this, EventArgs.Empty);
        }

        public void SetAdapter(RecyclerView.Adapter adapter)
        {
            // Clears a pending load so the new adapter can ask for pages at once.
            IsLoading = false;
            List.SetAdapter(adapter);
            // The observer clears IsLoading on the adapter's whole-data-set notifications; range
            // notifications such as inserted items do not reach OnChanged.
            adapter.RegisterAdapterDataObserver(new LoadEndObserver(this));
        }

        private class LoadEndObserver : RecyclerView.AdapterDataObserver
        {
            private readonly RefreshableRecyclerView _owner;

            public LoadEndObserver(RefreshableRecyclerView owner)
            {
                _owner = owner;
            }

            public override void OnChanged()
            {
                _owner.IsLoading = false;
            }
        }

        private void OnScrolledToEnd()
        {
            // Scroll events keep arriving while the list sits at its end; this guard allows a
            // single DoLoadMore per load.
            if (!IsLoading)
            {
                IsLoading = true;
                DoLoadMore?.Invoke(this, EventArgs.Empty);
            }
        }

        private class EndListener : RecyclerView.OnScrollListener
        {
            private readonly RefreshableRecyclerView _owner;

            public EndListener(RefreshableRecyclerView owner)
            {
                _owner = owner;
            }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                base.OnScrolled(recyclerView, dx, dy);

                // dy > 0 limits this to downward scrolling, and CanScrollVertically(1) being false
                // means no content is left below.
                if (dy > 0 && !recyclerView.CanScrollVertically(1))
                {
                    _owner.OnScrolledToEnd();
                }
            }
        }
    }
}
