/*
 * Lays out a full-width 60dp row with a 20dp check image and a title of up to two lines. The image
 * sits before the title and the row gets side padding when Side is Left, and the image sits after
 * the title with no padding when Side is Right. SetChecked only changes the image and its tint.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;

namespace CyveTo.Droid.UI.Elements
{
    public class AppCheckbox : CoreCheckBox
    {
        private Context _context;
        private ImageView _check;
        private TextView _title;
        private Side _side;

        public enum Side
        {
            Left,
            Right
        }

        public AppCheckbox(Context context, Side side = Side.Left) : base(context)
        {
            _side = side;
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;

            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            Orientation = Orientation.Vertical;

            var inner = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 60.DpToPx());
            inner.Orientation = Orientation.Horizontal;
            inner.SetGravity(GravityFlags.CenterVertical);

            _check = ViewBuilder.CreateView<ImageView>(_context, 20.DpToPx(), 20.DpToPx());
            _check.SetMarginRight(16.DpToPx());

            // Width 0 with the weight of 1 set below lets the title fill the row between or beside
            // the check image.
            _title = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Wrap);
            _title.SetMaxLines(2);
            _title.SetSize(16f);
            _title.SetFont(Fonts.Regular);
            _title.SetTextColor(Colors.Blue);

            // Only the Left layout adds 16dp horizontal padding; the Right layout has none.
            if (_side == Side.Left)
            {
                inner.SetPadding(16.DpToPx(), 0);
                inner.AddView(_check);
            }
            
            inner.AddView(_title);
            _title.SetWeight(1f);

            if (_side == Side.Right)
            {
                inner.AddView(_check);
            }

            AddView(inner);

            // Passes the title view to CoreCheckBox.
            TextView = _title;
        }

        /// <summary>
        /// The checked state uses the check icon tinted green; the unchecked state uses the uncheck
        /// icon with a fixed colour parsed from a hex string.
        /// </summary>
        public void SetChecked(bool check)
        {
            _check.SetColorFilter(check ? Colors.Green : Android.Graphics.Color.ParseColor("#BEE2E6"));
            _check.SetImageDrawable(check ? Drawables.IconCheck : Drawables.IconUncheck);
        }
    }
}
