/*
 * Builds one news row in code: a timestamp, a title and a preview text stacked inside a padded
 * container, with a divider underneath. The constructor fixes fonts, sizes and line limits once.
 * ConfigureItem only copies three strings from the NewsItem.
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
using CyveTo.Core.BL;
using CyveTo.Droid.UI.Elements;
using Color = Android.Graphics.Color;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class NewsViewHolder : GenericRecyclerViewHolder<NewsItem>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;

        private TextView _timestamp;
        private TextView _title;
        private TextView _preview;

        #endregion

        #region --- CONSTRUCTOR ---

        public NewsViewHolder(View itemView) : base(itemView)
        {
            _view = itemView as LinearLayout;
            // itemView must be a LinearLayout. Otherwise the cast yields null and reading Context
            // throws.
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            #region // CONTAINER

            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.Orientation = Orientation.Vertical;
            container.SetGravity(GravityFlags.CenterVertical);
            // The single-argument padding gives the text block 16dp of space around it.
            container.SetPadding(16.DpToPx());

            // TIMESTAMP

            _timestamp = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _timestamp.SetSize(14.0f);
            _timestamp.SetFont(Fonts.Regular);
            _timestamp.SetTextColor(Colors.Blue);
            // The timestamp uses the same blue as the texts below it. The alpha of 0.3 makes it
            // look muted next to them.
            _timestamp.Alpha = 0.3f;

            // TITLE

            _title = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetSize(18.0f);
            _title.SetFont(Fonts.SemiBold);
            _title.SetTextColor(Colors.Blue);
            // The title stops at three lines with no ellipsis set. The preview gets the same limit
            // and ends in an ellipsis when it is cut.
            _title.SetMaxLines(3);

            // PREVIEW

            _preview = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _preview.SetSize(14.0f);
            _preview.SetFont(Fonts.Regular);
            _preview.SetTextColor(Colors.Blue);
            _preview.SetMaxLines(3);
            _preview.Ellipsize = Android.Text.TextUtils.TruncateAt.End;


            // CONTAINER

            container.AddView(_timestamp);
            container.AddView(_title);
            container.AddView(_preview);

            #endregion

            // ASSIGN MAIN VIEWS

            _view.AddView(container);
            // The divider sits outside the padded container, so it spans the full row width.
            _view.AddView(new AppDivider(_context, Colors.Blue10));            
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        /// <summary>
        /// data must not be null. All three texts are overwritten on every bind, so a recycled
        /// holder keeps nothing from the row it showed before.
        /// </summary>
        public override void ConfigureItem(NewsItem data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            _title.Text = data.ListDisplayTitle;
            _timestamp.Text = data.DisplayPublishedDate;
            _preview.Text = data.Description;
        }

        #endregion
    }
}
