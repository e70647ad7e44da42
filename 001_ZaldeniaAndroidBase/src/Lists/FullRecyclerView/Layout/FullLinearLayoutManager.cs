using Android.Content;
using Android.Support.V7.Widget;

namespace Zaldenia.Android.Lists.FullRecyclerView.Layout
{
    /// <summary>
    /// Vertical layout that never scrolls itself, for a list shown whole inside a scroll view.
    /// </summary>
    public class FullLinearLayoutManager : LinearLayoutManager
    {
        public FullLinearLayoutManager(Context context) : base(context)
        {
        }

        public override bool CanScrollVertically()
        {
            return false;
        }
    }
}
