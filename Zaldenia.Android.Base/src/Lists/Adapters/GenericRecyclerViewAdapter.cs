using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Lists.Adapters;
using Zaldenia.Android.Lists.ViewHolders;

namespace Zaldenia.Android.Lists.Adapters
{
    /// <summary>
    /// Adapter over a list of items. Each row is a LinearLayout handed to the holder factory, and
    /// a tap on a row raises ItemClick with its position.
    /// </summary>
    public class GenericRecyclerViewAdapter<T, TViewHolder> : RecyclerView.Adapter where TViewHolder : GenericRecyclerViewHolder<T>
    {
        private IList<T> _items;
        private readonly Func<View, TViewHolder> _createHolder;

        public event EventHandler<int> ItemClick;

        public GenericRecyclerViewAdapter(IList<T> items, Func<View, TViewHolder> createHolder)
        {
            _items = items;
            _createHolder = createHolder;
        }

        /// <summary>
        /// Swaps the list only; the caller notifies the changes.
        /// </summary>
        public void SetListItems(IList<T> items)
        {
            _items = items;
        }

        public override int ItemCount => _items?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = _createHolder(new LinearLayout(parent.Context));

            // Rows are made tappable only for an adapter that has listeners when they are made.
            if (ItemClick != null)
            {
                holder.ItemView.Click += (sender, e) => ItemClick?.Invoke(this, holder.AdapterPosition);
            }

            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((TViewHolder)holder).ConfigureItem(_items[position], position, _items.Count, Selection.None, holder.ItemView.Context, this);
        }
    }
}
