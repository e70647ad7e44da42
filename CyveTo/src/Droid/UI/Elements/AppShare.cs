/*
 * Lays out a horizontal row, centred vertically, that fills its parent: a title and a value split
 * three to one by weight, then a small green arrow. Title and Value read and write the labels'
 * text directly.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;

namespace CyveTo.Droid.UI.Elements
{
    public class AppShare : LinearLayout
    {
        Context _context;

        TextView _title;
        TextView _value;

        public AppShare(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            // Matches the parent in both directions, so the parent decides the row's height.
            LayoutParameters = new LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.CenterVertical);

            // Zero widths with weights of 3 and 1 split the space left after the arrow and its
            // margins. For example, 300dp left over gives the title 225dp and the value 75dp.
            _title = ViewBuilder.CreateView<TextView>(_context,
                0, ViewBuilder.Wrap);

            _title.SetTextColor(Colors.Blue);
            _title.SetSize(16);
            _title.SetFont(Fonts.Regular);

            _value = ViewBuilder.CreateView<TextView>(_context,
                0, ViewBuilder.Wrap);

            _value.SetTextColor(Colors.Blue);
            _value.SetSize(16);
            _value.SetFont(Fonts.Regular);

            var image = ViewBuilder.CreateView<ImageView>(_context,
                ViewExtensions.DpToPx(8), ViewExtensions.DpToPx(8));

            image.SetImageDrawable(Drawables.IconArrowRight);
            image.SetColorFilter(Colors.Green);
            image.SetMargins(ViewExtensions.DpToPx(8), 0);

            AddView(_title);
            _title.SetWeight(3);
            AddView(_value);
            _value.SetWeight(1);
            AddView(image);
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
        /// Like Title, this reads and writes the label's text with no separate copy.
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
