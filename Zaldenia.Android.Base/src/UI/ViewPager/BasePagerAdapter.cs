/*
 * Builds each ViewPager page on demand from the item at its position and uses the page view itself
 * as the page key.
 */
using System;
using System.Collections.ObjectModel;
using Android.App;
using Android.Support.V4.View;
using Android.Views;

namespace Zaldenia.Android.Base.UI.ViewPager
{
    /// <summary>
    /// One page per item; a page is made by the page type's (activity, item) constructor.
    /// </summary>
    public class BasePagerAdapter<TActivity, TItem, TPage> : PagerAdapter where TActivity : Activity where TPage : View
    {
        private readonly TActivity _activity;
        private readonly ObservableCollection<TItem> _items;

        public BasePagerAdapter(TActivity activity, ObservableCollection<TItem> items)
        {
            _activity = activity;
            _items = items;
        }

        /// <summary>
        /// A null collection yields no pages.
        /// </summary>
        public override int Count => _items?.Count ?? 0;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // TPage needs a public constructor taking the activity and the item; otherwise
            // Activator throws MissingMethodException.
            var page = (TPage)Activator.CreateInstance(typeof(TPage), _activity, _items[position]);
            container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView((View)@object);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // Reference comparison works because InstantiateItem returns the view it added as the
            // key.
            return view == @object;
        }
    }
}
