/*
 * Draws a top bar: a full-width vertical container holding one row with a square left button, a
 * centred title and a square right button. Each button is a 20dp green-tinted icon centred in a
 * 45dp square. The public setters swap icons and store the callback each button runs, and a tap
 * calls the stored action for that side or does nothing if none is set. Some setters change only
 * the icon and others only the action, so a button can show an icon with no action or the reverse.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;

namespace CyveTo.Droid.UI.Elements
{
    public class AppTopBar : LinearLayout
    {
        private Context _context;

        private LinearLayout _left;
        private ImageView _leftIcon;
        private TextView _title;
        private LinearLayout _right;
        private ImageView _rightIcon;

        /// <summary>
        /// Expression-bodied, so the dp conversion runs again on every read.
        /// </summary>
        private int _size => 45.DpToPx();

        /// <summary>
        /// Callbacks run by left and right taps; a null action makes the tap do nothing.
        /// </summary>
        private Action _leftAction;
        private Action _rightAction;

        public AppTopBar(Context context) : base(context)
        { Init(context); }



        private void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            Orientation = Orientation.Vertical;
            SetBackgroundColor(Colors.Blue5);

            var bar = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, _size);
            bar.Orientation = Orientation.Horizontal;

            _left = ViewBuilder.CreateView<LinearLayout>(_context, _size, _size);
            _left.SetGravity(GravityFlags.Center);
            _leftIcon = ViewBuilder.CreateView<ImageView>(_context, 20.DpToPx(), 20.DpToPx());
            _leftIcon.SetColorFilter(Colors.Green);
            _left.AddView(_leftIcon);
            // Detaching before attaching keeps a single click handler per button.
            _left.Click -= OnLeftClick;
            _left.Click += OnLeftClick;

            // Width 0 with the weight set after adding lets the title take all space between the
            // two 45dp buttons.
            _title = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Match);
            _title.Gravity = GravityFlags.Center;
            Zaldenia.Android.Base.Utils.TextUtils.SetSize(_title, 18);
            _title.SetTextColor(Colors.Blue);
            Zaldenia.Android.Base.Utils.TextUtils.SetFont(_title, Fonts.Medium);

            _right = ViewBuilder.CreateView<LinearLayout>(_context, _size, _size);
            _right.SetGravity(GravityFlags.Center);
            _rightIcon = ViewBuilder.CreateView<ImageView>(_context, 20.DpToPx(), 20.DpToPx());
            _rightIcon.SetColorFilter(Colors.Green);
            _right.AddView(_rightIcon);
            _right.Click -= OnRightClick;
            _right.Click += OnRightClick;

            bar.AddView(_left);
            bar.AddView(_title);
            _title.SetWeight(1);
            bar.AddView(_right);
            AddView(bar);
        }

        private void OnLeftClick(object sender, EventArgs e)
        {
            _leftAction?.Invoke();
        }

        private void OnRightClick(object sender, EventArgs e)
        {
            _rightAction?.Invoke();
        }

        public void SetMenuIcon()
        {
            _rightIcon.SetImageDrawable(Drawables.IconMenu);
        }

        public void SetMenuCloseIcon()
        {
            _rightIcon.SetImageDrawable(Drawables.IconClose);
        }

        public void SetBackNavigation(Action action)
        {
            _leftIcon.SetImageDrawable(Drawables.IconArrowLeft);
            _leftAction = action;
        }

        public void SetDelete(Action action)
        {
            _rightIcon.SetImageDrawable(Drawables.IconDelete);
            _rightAction = action;
        }

        /// <summary>
        /// The tint defaults to green, and it persists on the left icon because no other setter
        /// resets it.
        /// </summary>
        public void SetCloseScreen(Action action, Color? color = null)
        {
            _leftIcon.SetColorFilter(color ?? Colors.Green);
            _leftIcon.SetImageDrawable(Drawables.IconClose);
            _leftAction = action;
        }

        /// <summary>
        /// With show true the left icon is a close icon when filter is true and a filter icon
        /// otherwise, and the action is bound; show false clears both, leaving the left button
        /// blank and inert.
        /// </summary>
        public void SetFilter(bool show, Action action, bool filter = false)
        {
            if (show)
            {
                _leftIcon.SetImageDrawable(filter ? Drawables.IconClose : Drawables.IconFilter);
                _leftAction = action;
            }
            else
            {
                _leftIcon.SetImageDrawable(null);
                _leftAction = null;
            }
        }

        /// <summary>
        /// Changes only the icon; whatever action SetFilter or another setter stored stays bound.
        /// </summary>
        public void SetFilterIcon(bool close)
        {
            _leftIcon.SetImageDrawable(close ? Drawables.IconClose : Drawables.IconFilter);
        }

        /// <summary>
        /// Binds only the action; the icon comes from SetMenuIcon or SetMenuCloseIcon.
        /// </summary>
        public void SetMenuNavigation(Action action)
        {
            _rightAction = action;
        }

        public string Title
        { 
            get { return _title.Text; }
            set { _title.Text = value; }
        }

    }
}
