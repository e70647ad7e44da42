/*
 * Builds a single-line input row. A 40dp horizontal container holds a weighted holder (an optional
 * left icon, the EditText and an optional tappable right icon) next to an optional metric label,
 * with a 1dp divider beneath it. Init builds this tree once and then calls SetEditType, which
 * picks the text size, font and colors, and either shows the divider or gives the holder a rounded
 * background. SetIcon reads the current type to decide where an icon goes, and a tap on the right
 * icon runs the callback stored by SetAction.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;

namespace CyveTo.Droid.UI.Elements
{
    public class AppEditText : CoreEditText
    {
        Context _context;

        /// <summary>
        /// Current style. SetIcon reads it at call time, so an icon set before a later SetEditType
        /// call stays where it was placed.
        /// </summary>
        EditType _type;

        LinearLayout _container;
        LinearLayout _holder;
        ImageView _left;
        EditText _edit;
        ImageView _right;
        TextView _metric;

        AppDivider _divider;

        /// <summary>
        /// Callback for a tap on the right icon. It stays null until SetAction is called, and a tap
        /// then does nothing.
        /// </summary>
        Action _action;

        public AppEditText(Context context, EditType type) : base(context)
        {
            _type = type;
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            // Fills the parent's width, and the height follows the content: the 40dp row, plus 1dp
            // when the divider is shown.
            LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            Orientation = Orientation.Vertical;

            _container = ViewBuilder.CreateView<LinearLayout>(_context,
                ViewBuilder.Match, ViewExtensions.DpToPx(40));

            _container.Orientation = Orientation.Horizontal;
            _container.SetGravity(GravityFlags.CenterVertical);

            // Zero width combined with the weight of 1 set below makes the holder take all the row
            // width the metric label leaves over.
            _holder = ViewBuilder.CreateView<LinearLayout>(_context, 0, ViewExtensions.DpToPx(40));
            _holder.Orientation = Orientation.Horizontal;

            _holder.SetGravity(GravityFlags.CenterVertical);

            _left = ViewBuilder.CreateView<ImageView>(_context,
                ViewExtensions.DpToPx(16), ViewExtensions.DpToPx(16));

            _left.SetMarginRight(ViewExtensions.DpToPx(16));
            // Hidden until SetIcon is called while the type is Transparent.
            _left.Visibility = ViewStates.Gone;

            // Zero width with weight 1 lets the text fill the space between the two icons. A null
            // background drops the stock EditText underline, so the holder background or the
            // divider gives the field its look.
            _edit = new EditText(_context)
            {
                LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f),
                Background = null
            };

            // Without the extra font padding, the text sits centred in the fixed 40dp row.
            _edit.SetIncludeFontPadding(false);

            EditView = _edit;

            _right = ViewBuilder.CreateView<ImageView>(_context,
                ViewExtensions.DpToPx(18), ViewExtensions.DpToPx(18));

            _right.SetMarginLeft(ViewExtensions.DpToPx(16));
            _right.SetMarginRight(ViewExtensions.DpToPx(16));
            // Hidden until SetIcon is called while the type is Search or Send.
            _right.Visibility = ViewStates.Gone;

            // Removing the handler before adding it keeps at most one subscription if Init runs
            // again.
            _right.Click -= OnIconClick;
            _right.Click += OnIconClick;

            _holder.AddView(_left);
            _holder.AddView(_edit);
            _holder.AddView(_right);
            _container.AddView(_holder);

            _holder.SetWeight(1);

            // The label has a fixed 30dp width and stays hidden until SetMetric is called.
            _metric = ViewBuilder.CreateView<TextView>(_context,
                ViewExtensions.DpToPx(30), ViewBuilder.Wrap);

            _metric.SetMarginLeft(ViewExtensions.DpToPx(20));
            _metric.Gravity = GravityFlags.Right;
            _metric.Visibility = ViewStates.Gone;
            _metric.SetTextColor(Colors.Blue);
            _metric.SetSize(16);
            _metric.SetFont(Fonts.Regular);

            _container.AddView(_metric);

            AddView(_container);

            // The divider is 1dp high and is made visible only by the Transparent type.
            _divider = ViewBuilder.CreateView<AppDivider>(_context,
                ViewBuilder.Match, ViewExtensions.DpToPx(1), Color.ParseColor("#33D8D8D8"));

            _divider.Visibility = ViewStates.Gone;

            AddView(_divider);

            // Must run after _edit, _holder and _divider exist, because SetEditType touches all
            // three.
            SetEditType(_type);
        }

        void OnIconClick(object sender, EventArgs e)
        {
            _action?.Invoke();
        }

        //Public API
        public enum EditType
        {
            Default,
            Search,
            Send,
            Transparent,
        }

        public void SetAction(Action action)
        {
            _action = action;
        }

        /// <summary>
        /// The first call makes the label visible, and nothing in this class hides it again. An
        /// empty string still leaves the 30dp space in place.
        /// </summary>
        public void SetMetric(string metric)
        {
            _metric.Text = metric;
            _metric.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Transparent puts the icon on the left, Search and Send put it on the tappable right, and
        /// Default ignores the call.
        /// </summary>
        public void SetIcon(Drawable drawable, Color color)
        {
            if (_type == EditType.Transparent)
            {
                _left.SetImageDrawable(drawable);
                _left.SetColorFilter(color);
                _left.Visibility = ViewStates.Visible;
                return;
            }

            if (_type == EditType.Search || _type == EditType.Send)
            {
                _right.SetImageDrawable(drawable);
                _right.SetColorFilter(color);
                _right.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Each case changes only what it lists. Switching from Transparent to Default keeps the
        /// divider visible, and switching from Default to Transparent keeps the holder background
        /// and the 16dp left padding.
        /// </summary>
        public void SetEditType(EditType type)
        {
            _type = type;

            switch (_type)
            {
                case EditType.Transparent:
                    _edit.SetSize(18);
                    _edit.SetFont(Fonts.Regular);
                    _edit.SetTextColor(Color.White);
                    _edit.SetHintTextColor(Colors.White50);
                    _divider.Visibility = ViewStates.Visible;
                    break;
                case EditType.Search:
                // Search and Send are styled identically here, and SetIcon treats them alike.
                case EditType.Send:
                    _edit.SetSize(16);
                    _edit.SetFont(Fonts.Medium);
                    _edit.SetTextColor(Colors.Blue);
                    _edit.SetHintTextColor(Colors.Blue50);
                    _edit.SetPaddingLeft(ViewExtensions.DpToPx(16));
                    _holder.Background = Drawables.ButtonBackground(Colors.Blue5);
                    break;
                // Same look as Search and Send. The only difference is that SetIcon shows no icon
                // for this type.
                case EditType.Default:
                    _edit.SetSize(16);
                    _edit.SetFont(Fonts.Regular);
                    _edit.SetTextColor(Colors.Blue);
                    _edit.SetHintTextColor(Colors.Blue50);
                    _edit.SetPaddingLeft(ViewExtensions.DpToPx(16));
                    _holder.Background = Drawables.ButtonBackground(Colors.Blue5);
                    break;
            }
        }
    }
}
