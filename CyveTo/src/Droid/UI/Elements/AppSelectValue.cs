/*
 * Shows a 40dp light blue rounded row with a grey-blue title on the left, a single-line value on
 * the right and a small arrow at the end. Title and Value read and write the two labels directly.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;

namespace CyveTo.Droid.UI.Elements
{
    public class AppSelectValue : LinearLayout
    {
        Context _context;

        TextView _title;
        TextView _value;

        public AppSelectValue(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            // Full width. The height comes from the 40dp row inside.
            LayoutParameters = new LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            Orientation = Orientation.Vertical;

            var container = ViewBuilder.CreateView<LinearLayout>(_context,
                ViewBuilder.Match, ViewExtensions.DpToPx(40));

            container.Background = Drawables.ButtonBackground(Colors.Blue5);

            container.Orientation = Orientation.Horizontal;
            // Only the left and right sides are padded, by 16dp each.
            container.SetPadding(ViewExtensions.DpToPx(16), 0);
            container.SetGravity(GravityFlags.CenterVertical);

            // Zero width with the weight set after AddView lets the title take the leftover space.
            // This pushes the value and the arrow to the right edge, so a longer value narrows the
            // title.
            _title = ViewBuilder.CreateView<TextView>(_context,
                0, ViewBuilder.Wrap);

            _title.SetTextColor(Colors.Blue50);
            _title.SetFont(Fonts.Regular);
            _title.SetSize(16);

            _value = ViewBuilder.CreateView<TextView>(_context,
                ViewBuilder.Wrap, ViewBuilder.Wrap);

            _value.Gravity = GravityFlags.Right;
            // Keeps the value on one line so it fits the fixed 40dp row.
            _value.SetSingleLine(true);
            _value.SetTextColor(Colors.Blue);
            _value.SetFont(Fonts.Medium);
            _value.SetSize(16);

            // An 8dp arrow with an 8dp gap before it, tinted the same blue as the value.
            var image = ViewBuilder.CreateView<ImageView>(_context,
                ViewExtensions.DpToPx(8), ViewExtensions.DpToPx(8));

            image.SetColorFilter(Colors.Blue);
            image.SetImageDrawable(Drawables.IconArrowRight);
            image.SetMarginLeft(ViewExtensions.DpToPx(8));

            container.AddView(_title);
            _title.SetWeight(1);
            container.AddView(_value);
            container.AddView(image);

            AddView(container);
        }


        //Public API
        public string Title
        {
            get
            {
                return _title.Text;
            }
            set
            {
                _title.Text = value;
            }
        }

        /// <summary>
        /// No copy is kept outside the TextView, so the getter returns whatever the label currently
        /// shows.
        /// </summary>
        public string Value
        {
            get
            {
                return _value.Text;
            }
            set
            {
                _value.Text = value;
            }
        }
    }
}
