/*
 * Shows a recycler list with the overscroll effect, the fading edge and the scrollbar turned off,
 * using a LinearLayoutManager whose direction follows the base Type.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Lists.Common;
using Zaldenia.Android.Lists.UI;

namespace CyveTo.Droid.UI.Elements
{
    public class AppRecyclerView : BaseRecyclerView
    {
        public AppRecyclerView(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            OverScrollMode = OverScrollMode.Never;
            VerticalFadingEdgeEnabled = false;
            VerticalScrollBarEnabled = false;

            // Type is read once here, during construction. Changing it later does not re-create
            // the layout manager, and items are never laid out in reverse.
            SetLayoutManager(new LinearLayoutManager(context,
                Type == OrientationType.Vertical ? (int)Orientation.Vertical : (int)Orientation.Horizontal, false));
        }
    }
}
