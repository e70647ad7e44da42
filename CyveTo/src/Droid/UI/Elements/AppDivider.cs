/*
 * Draws a full-width, 1dp-high horizontal line in the colour given to the constructor, sized with
 * LinearLayout params.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;

namespace CyveTo.Droid.UI.Elements
{
    public class AppDivider : View
    {
        private Color _color;

        public AppDivider(Context context, Color color) : base(context)
        {
            _color = color;
            Init(context);
        }

        private void Init(Context context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 1.DpToPx());

            SetBackgroundColor(_color);
        }
    }
}
