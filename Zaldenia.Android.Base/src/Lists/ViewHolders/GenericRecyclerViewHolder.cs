using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;

namespace Zaldenia.Android.Lists.ViewHolders
{
    /// <summary>
    /// Holder that GenericRecyclerViewAdapter binds to one item at a time.
    /// </summary>
    public abstract class GenericRecyclerViewHolder<T> : RecyclerView.ViewHolder
    {
        protected GenericRecyclerViewHolder(View itemView) : base(itemView)
        {
        }

        public abstract void ConfigureItem(T data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter);
    }
}
