/*
 * Builds a full-width Android text label with centered text, a fixed size, a semibold font and
 * blue text, all applied once when it is constructed.
 */
using Android.Content;
using Android.Widget;
using Zaldenia.Android.Base.Utils;

namespace CyveTo.Droid.UI.Elements
{
    public class AppNoData : TextView
    {
        Context _context;

        public AppNoData(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            // A full-width label sized to its text.
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            // Because the label spans the full width, centering keeps a short message in the
            // middle of the row rather than at its left edge.
            Gravity = Android.Views.GravityFlags.Center;

            this.SetSize(16);
            this.SetFont(Fonts.SemiBold);
            SetTextColor(Colors.Blue);
        }
    }
}
