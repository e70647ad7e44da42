// Stand-in for Android.Support.V4.View.ViewPager and PagerAdapter (support library): the pager instantiates every page of its adapter and keeps the current one.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public class ViewPager : ViewGroup
    {
        readonly List<Java.Lang.Object> pages = new List<Java.Lang.Object>();
        PagerAdapter adapter;
        int currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                DestroyPages();
                if (adapter != null)
                {
                    adapter.Pager = null;
                }
                adapter = value;
                currentItem = 0;
                if (adapter != null)
                {
                    adapter.Pager = this;
                }
                Populate();
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        /// <summary>The page shown now, or null.</summary>
        public Android.Views.View CurrentPage
        {
            get
            {
                if (adapter == null || currentItem >= pages.Count)
                {
                    return null;
                }
                for (var i = 0; i < ChildCount; i++)
                {
                    if (adapter.IsViewFromObject(GetChildAt(i), pages[currentItem]))
                    {
                        return GetChildAt(i);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// smoothScroll is ignored here; the real pager animates to the page when it is true.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
            {
                return;
            }
            currentItem = System.Math.Max(0, System.Math.Min(item, adapter.Count - 1));
        }

        /// <summary>
        /// Instantiates every position; the real pager keeps only the current page and, by default,
        /// one neighbour on each side.
        /// </summary>
        internal void Populate()
        {
            DestroyPages();
            if (adapter == null)
            {
                return;
            }
            for (var position = 0; position < adapter.Count; position++)
            {
                pages.Add(adapter.InstantiateItem(this, position));
            }
            currentItem = System.Math.Min(currentItem, System.Math.Max(0, adapter.Count - 1));
        }

        void DestroyPages()
        {
            for (var position = pages.Count - 1; position >= 0; position--)
            {
                adapter.DestroyItem(this, position, pages[position]);
            }
            pages.Clear();
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal ViewPager Pager;

        public abstract int Count { get; }

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        /// <summary>
        /// Destroys and recreates every page; the real pager asks GetItemPosition, whose default
        /// keeps existing pages.
        /// </summary>
        public void NotifyDataSetChanged()
        {
            Pager?.Populate();
        }
    }
}
