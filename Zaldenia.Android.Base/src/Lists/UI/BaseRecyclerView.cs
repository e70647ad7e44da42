using Android.Content;
using Android.Support.V7.Widget;
using Zaldenia.Android.Lists.Common;

namespace Zaldenia.Android.Lists.UI
{
    public class BaseRecyclerView : RecyclerView
    {
        /// <summary>
        /// Set before any constructor body runs, so subclasses can read it while building.
        /// </summary>
        public OrientationType Type { get; set; } = OrientationType.Vertical;

        public BaseRecyclerView(Context context) : base(context)
        {
        }
    }
}
