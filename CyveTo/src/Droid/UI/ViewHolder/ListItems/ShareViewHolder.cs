/*
 * Builds one row of a single-choice list in code: a checkbox whose label is the item's display
 * title. The row shows as checked when the item's ListValue equals the string given at
 * construction. The checkbox does not take taps itself, so its state comes only from
 * ConfigureItem.
 */
#region --- DEPENDENCIES ---

using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Extensions;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Core.BL;
using CyveTo.Droid.UI.Elements;
using MoreLinq;
using Color = Android.Graphics.Color;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class ShareViewHolder : GenericRecyclerViewHolder<BaseListItem>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;

        /// <summary>
        /// Set only in the constructor, so every bind compares against the value this holder was
        /// created with.
        /// </summary>
        private string _selected;

        private AppCheckbox _checkbox;

        #endregion

        #region --- CONSTRUCTOR ---

        public ShareViewHolder(View itemView, string selected) : base(itemView)
        {
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _selected = selected;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            _view.SetPaddingLeft(16.DpToPx());

            _checkbox = ViewBuilder.CreateView<AppCheckbox>(_context, ViewBuilder.Match, ViewBuilder.Wrap, AppCheckbox.Side.Right);
            // With Clickable off, taps do not toggle the checkbox. Its checked state changes only
            // in ConfigureItem.
            _checkbox.Clickable = false;

            _view.AddView(_checkbox);
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        public override void ConfigureItem(BaseListItem data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            _checkbox.Text = data.ListDisplayTitle;
            // The static string.Equals compares ordinally and accepts nulls. For example, a
            // ListValue of null with a null _selected counts as a match and the row shows checked.
            _checkbox.SetChecked(string.Equals(data.ListValue, _selected));
        }

        #endregion
    }
}
