// Stand-in for Android.Support.V7.Widget.RecyclerView (support library): binds every item of its adapter into a child view on a layout pass; nothing is recycled or scrolled on screen.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;

        readonly List<ViewHolder> holders = new List<ViewHolder>();
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        readonly List<Action> pendingUpdates = new List<Action>();
        Adapter adapter;
        LayoutManager layoutManager;
        bool atEnd;
        bool passPosted;
        bool rebindPending;

        public RecyclerView(Context context) : base(context)
        {
        }

        public int ScrollState { get; private set; }

        public Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            this.adapter?.Recyclers.Remove(this);
            this.adapter = adapter;
            adapter?.Recyclers.Add(this);
            holders.Clear();
            RemoveAllViews();
            RequestPass(null);
        }

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            // Only stored: a layout pass here binds items even with no manager, while the real
            // view skips layout until one is set and requests a layout when it is.
            layoutManager = layout;
        }

        public void AddOnScrollListener(OnScrollListener listener)
        {
            scrollListeners.Add(listener);
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            decorations.Add(decor);
            RequestPass(Relayout);
        }

        /// <summary>
        /// Judged by the flag ScrollToEnd sets, not by scroll offsets as in the real view: up is
        /// possible only after a fling to the end, down only before one.
        /// </summary>
        public override bool CanScrollVertically(int direction) => layoutManager != null && layoutManager.CanScrollVertically() && CanScroll(direction);

        bool CanScroll(int direction) => holders.Count > 0 && (direction > 0 ? !atEnd : atEnd);

        /// <summary>What the device does for a fling to the end: the scroll listeners see the list dragged, scrolled and settled.</summary>
        public void ScrollToEnd()
        {
            var vertical = layoutManager == null || !layoutManager.CanScrollHorizontally();
            // Goes straight from dragging to idle, skipping the settling state a real fling passes
            // through, and OnScrolled gets a 1-pixel step instead of the real distance.
            SetScrollState(ScrollStateDragging);
            atEnd = true;
            foreach (var listener in scrollListeners.ToArray())
            {
                listener.OnScrolled(this, vertical ? 0 : 1, vertical ? 1 : 0);
            }
            SetScrollState(ScrollStateIdle);
        }

        void SetScrollState(int state)
        {
            ScrollState = state;
            foreach (var listener in scrollListeners.ToArray())
            {
                listener.OnScrollStateChanged(this, state);
            }
        }

        /// <summary>
        /// As Android's requestLayout: the change (null: the whole data set) is bound on one layout pass, posted to the UI thread
        /// after the current work; the changes asked for before it run in that one pass.
        /// </summary>
        void RequestPass(Action update)
        {
            if (update == null)
            {
                rebindPending = true;
                pendingUpdates.Clear();
            }
            else if (!rebindPending)
            {
                pendingUpdates.Add(update);
            }

            if (!passPosted)
            {
                passPosted = true;
                Host.Post(LayoutPass);
            }
        }

        void LayoutPass()
        {
            passPosted = false;
            if (rebindPending)
            {
                rebindPending = false;
                Rebind();
            }

            var updates = pendingUpdates.ToArray();
            pendingUpdates.Clear();
            foreach (var update in updates)
            {
                update();
            }
        }

        /// <summary>Binds every position, keeping the holders whose view type still fits.</summary>
        void Rebind()
        {
            var count = adapter?.ItemCount ?? 0;
            if (count > holders.Count)
            {
                atEnd = false;
            }
            if (holders.Count > count)
            {
                holders.RemoveRange(count, holders.Count - count);
            }
            for (var position = 0; position < count; position++)
            {
                var type = adapter.GetItemViewType(position);
                if (position == holders.Count || holders[position].ItemViewType != type)
                {
                    var created = Create(type);
                    if (position == holders.Count)
                    {
                        holders.Add(created);
                    }
                    else
                    {
                        holders[position] = created;
                    }
                }
                adapter.BindViewHolder(holders[position], position);
            }
            Relayout();
        }

        ViewHolder Create(int viewType)
        {
            // The real view throws when the new item view already has a parent; here Relayout
            // detaches it instead.
            var holder = adapter.OnCreateViewHolder(this, viewType);
            holder.ItemViewType = viewType;
            return holder;
        }

        void Relayout()
        {
            RemoveAllViews();
            foreach (var holder in holders)
            {
                holder.ItemView.Parent?.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
                var insets = new Rect();
                foreach (var decoration in decorations)
                {
                    var offsets = new Rect();
                    decoration.GetItemOffsets(offsets, holder.ItemView, this, new State(holders.Count));
                    insets.Left += offsets.Left;
                    insets.Top += offsets.Top;
                    insets.Right += offsets.Right;
                    insets.Bottom += offsets.Bottom;
                }
                ((LayoutParams)holder.ItemView.LayoutParameters).DecorInsets = insets;
            }
        }

        void OnItemChanged(int position)
        {
            if (position >= 0 && position < holders.Count)
            {
                adapter.BindViewHolder(holders[position], position);
            }
        }

        void OnItemInserted(int position)
        {
            if (position < 0 || position > holders.Count)
            {
                return;
            }
            var holder = Create(adapter.GetItemViewType(position));
            holders.Insert(position, holder);
            atEnd = false;
            adapter.BindViewHolder(holder, position);
            for (var i = position + 1; i < holders.Count; i++)
            {
                holders[i].AdapterPosition = i;
            }
            Relayout();
        }

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) =>
            p is MarginLayoutParams margins ? new LayoutParams(margins) : new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(MarginLayoutParams source) : base(source)
            {
            }

            /// <summary>The offsets the item decorations gave.</summary>
            public Rect DecorInsets { get; internal set; }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Recyclers = new List<RecyclerView>();
            readonly List<AdapterDataObserver> observers = new List<AdapterDataObserver>();

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.AdapterPosition = position;
                OnBindViewHolder(holder, position);
            }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer)
            {
                observers.Add(observer);
            }

            public void NotifyDataSetChanged()
            {
                Recyclers.ForEach(r => r.RequestPass(null));
                observers.ForEach(o => o.OnChanged());
            }

            public void NotifyItemChanged(int position)
            {
                Recyclers.ForEach(r => r.RequestPass(() => r.OnItemChanged(position)));
            }

            public void NotifyItemInserted(int position)
            {
                Recyclers.ForEach(r => r.RequestPass(() => r.OnItemInserted(position)));
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; set; }

            public int AdapterPosition { get; internal set; } = -1;

            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            public virtual bool CanScrollVertically() => false;

            public virtual bool CanScrollHorizontally() => false;
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged()
            {
            }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }

            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
            internal State(int itemCount)
            {
                ItemCount = itemCount;
            }

            public int ItemCount { get; }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        /// <summary>
        /// ReverseLayout is only stored; items are not laid out in reverse here, unlike the real
        /// manager.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// SpanCount is only stored; items are not placed in columns here, unlike the real manager.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }
}
