/*
 * Builds one 60dp menu row in code: an optional icon, a title filling the free width, a right
 * arrow, and a faint divider underneath. The constructor creates the views once in their plain
 * look. ConfigureItem sets the title and switches between the featured look (icon, green title, no
 * arrow) and the plain one. The row attaches no click handling of its own.
 */
#region --- DEPENDENCIES ---

using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using CyveTo.Core.BL.Helpers;
using CyveTo.Droid.UI.Elements;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class MenuViewHolder : GenericRecyclerViewHolder<MenuItem>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;

        private ImageView _icon;
        private TextView _title;
        private ImageView _arrow;

        #endregion

        #region --- CONSTRUCTOR ---

        public MenuViewHolder(View itemView) : base(itemView)
        {
            // itemView must be a LinearLayout. Otherwise the cast yields null and the Context read
            // throws.
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;


            // CONTAINER

            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 60.DpToPx());
            container.Orientation = Orientation.Horizontal;
            container.SetGravity(GravityFlags.CenterVertical);
            container.SetPadding(16.DpToPx(), 0);

            // ICON

            _icon = ViewBuilder.CreateView<ImageView>(_context, 22.DpToPx(), 22.DpToPx());
            // The icon is always the logout drawable tinted green. It starts hidden and only
            // featured items show it.
            _icon.Visibility = ViewStates.Gone;
            _icon.SetMarginRight(16.DpToPx());
            _icon.SetImageDrawable(Drawables.IconLogout);
            _icon.SetColorFilter(Colors.Green);

            // TITLE

            _title = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Wrap);
            // The width of 0 together with the weight set after the AddView call lets the title
            // take whatever width the icon and arrow leave.
            _title.SetSize(16.0f);
            _title.SetFont(Fonts.Medium);
            _title.SetTextColor(Color.White);


            // ARROW

            _arrow = ViewBuilder.CreateView<ImageView>(_context, 12.DpToPx(), 12.DpToPx());
            _arrow.SetImageDrawable(Drawables.IconArrowRight);
            _arrow.SetColorFilter(Color.White);

            // CONTAINER

            container.AddView(_icon);
            container.AddView(_title);
            // With weight 1 the title stretches, which pushes the 12dp arrow to the right end of
            // the row.
            _title.SetWeight(1);
            container.AddView(_arrow);

            // ASSIGN MAIN VIEWS

            _view.AddView(container);
            // "#1AFFFFFF" is ARGB: white at alpha 0x1A, that is 26 of 255 (about 10%), giving a
            // faint line on a dark row.
            _view.AddView(new AppDivider(_context, Color.ParseColor("#1AFFFFFF")));
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        /// <summary>
        /// data must not be null. Each branch below sets the icon visibility, the title colour and
        /// the arrow visibility together, so a recycled holder never mixes the two looks.
        /// </summary>
        public override void ConfigureItem(MenuItem data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            _title.Text = data.Title;

            // Featured turns the icon and the green colour on and hides the arrow; a plain item
            // gets the plain look back.
            if (data.Featured)
            {
                _icon.Visibility = ViewStates.Visible;
                _title.SetTextColor(Colors.Green);
                _arrow.Visibility = ViewStates.Gone;
            }
            else
            {
                _icon.Visibility = ViewStates.Gone;
                _title.SetTextColor(Color.White);
                _arrow.Visibility = ViewStates.Visible;
            }
        }

        #endregion
    }
}
