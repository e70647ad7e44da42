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
        /// Set when DoLoadMore is raised; the owner sets it back once the new items arrived.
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
            List = new RecyclerView(context) { LayoutParameters = new LayoutParams(ViewBuilder.Match, ViewBuilder.Match) };
            List.SetLayoutManager(new LinearLayoutManager(context));
            List.AddOnScrollListener(new EndListener(this));
            AddView(List);

            Refresh += (sender, e) => DoRefresh?.Invoke(this, EventArgs.Empty);
        }

        public void SetAdapter(RecyclerView.Adapter adapter)
        {
            List.SetAdapter(adapter);
        }

        private void OnScrolledToEnd()
        {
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

                if (dy > 0 && !recyclerView.CanScrollVertically(1))
                {
                    _owner.OnScrolledToEnd();
                }
            }
        }
    }
}
