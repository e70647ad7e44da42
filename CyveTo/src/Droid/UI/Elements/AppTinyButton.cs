/*
 * Shows a small wrap-content button with a 24dp-high green label that is handed to the base as its
 * TextView. On each enabled change, the background is rebuilt as a transparent rounded outline. No
 * outline is set here before the first change.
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
    public class AppTinyButton : CoreButton
    {
        Context _context;

        TextView _title;

        public AppTinyButton(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);


            // A fixed 24dp height with 8dp padding, set by SetPadding(8dp, 0), keeps the button
            // compact.
            _title = ViewBuilder.CreateView<TextView>(_context,
                ViewBuilder.Wrap, ViewExtensions.DpToPx(24));

            _title.SetPadding(ViewExtensions.DpToPx(8), 0);
            _title.Gravity = GravityFlags.Center;
            _title.SetSize(14);
            _title.SetFont(Fonts.Medium);
            _title.SetTextColor(Colors.Green);

            TextView = _title;

            AddView(_title);

            // Detaching before attaching keeps a single handler.
            OnEnabledChanged -= DoEnabledChanged;
            OnEnabledChanged += DoEnabledChanged;
        }

        /// <summary>
        /// The outline is 1dp with 4dp corners. It is green when the button is enabled and light
        /// blue when disabled, over a transparent fill.
        /// </summary>
        void DoEnabledChanged(object sender, bool e)
        {
            var drawable = new GradientDrawable();
            drawable.SetStroke(ViewExtensions.DpToPx(1), e ? Colors.Green : Colors.Blue5);
            drawable.SetCornerRadius(ViewExtensions.DpToPx(4));
            drawable.SetColor((int)Android.Graphics.Color.Transparent);

            Background = drawable;
        }
    }
}
