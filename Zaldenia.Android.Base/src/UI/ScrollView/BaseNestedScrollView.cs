/*
 * Lets a NestedScrollView, which holds a single direct child, take several: the constructor
 * installs one vertical LinearLayout and AddView(View) puts children into it.
 */
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.Base.UI.ScrollView
{
    /// <summary>
    /// Scroll view that takes any number of children and stacks them vertically.
    /// </summary>
    public class BaseNestedScrollView : NestedScrollView
    {
        private readonly LinearLayout _content;

        public BaseNestedScrollView(Context context) : base(context)
        {
            _content = new LinearLayout(context)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            };
            // base.AddView bypasses the override below, which would otherwise add the layout to
            // itself.
            base.AddView(_content);
        }

        public override void AddView(View child)
        {
            _content.AddView(child);
        }
    }
}
