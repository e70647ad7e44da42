/*
 * Blocks swiping while PagingEnabled is false by returning false from both touch hooks without
 * calling the base pager.
 */
using Android.Content;
using Android.Views;

namespace Zaldenia.Android.Base.UI.ViewPager
{
    /// <summary>
    /// View pager whose swiping can be turned off.
    /// </summary>
    public class BaseViewPager : global::Android.Support.V4.View.ViewPager
    {
        public bool PagingEnabled { get; set; } = true;

        public BaseViewPager(Context context) : base(context)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return PagingEnabled && base.OnTouchEvent(e);
        }

        /// <summary>
        /// Not intercepting leaves touches to the children, so the pager never starts a drag.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return PagingEnabled && base.OnInterceptTouchEvent(ev);
        }
    }
}
