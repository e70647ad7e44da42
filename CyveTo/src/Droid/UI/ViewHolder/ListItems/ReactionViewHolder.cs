/*
 * Builds one reaction row in code: an avatar header for the person who commented, the comment text
 * beneath it, and a divider. The command given to the constructor is handed to the header when the
 * header is created. ConfigureItem fills the header from the Reaction's Commenter and sets the
 * text from Contents.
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
using Zaldenia.Core.Commands;
using CyveTo.Core.BL;
using CyveTo.Droid.UI.Elements;
using Color = Android.Graphics.Color;
using Orientation = Android.Widget.Orientation;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class ReactionViewHolder : GenericRecyclerViewHolder<Reaction>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;

        /// <summary>
        /// Set only in the constructor and passed to the avatar header. This class never runs it
        /// itself.
        /// </summary>
        private ZaldeniaCommand _command;

        private AppAvatarHeader _avatar;
        private TextView _text;

        #endregion

        #region --- CONSTRUCTOR ---

        public ReactionViewHolder(View itemView, ZaldeniaCommand command) : base(itemView)
        {
            _view = itemView as LinearLayout;
            // itemView must be a LinearLayout. Otherwise the cast yields null and reading Context
            // throws.
            _context = _view.Context;

            _command = command;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.Orientation = Orientation.Vertical;

            // AVATAR

            _avatar = ViewBuilder.CreateView<AppAvatarHeader>(_context, ViewBuilder.Match, ViewBuilder.Wrap, false, _command);
            container.AddView(_avatar);
            

            // TEXT

            _text = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            // The 15dp bottom margin leaves a gap between the comment text and the divider.
            _text.SetMarginBottom(15.DpToPx());
            _text.SetSize(14.0f);
            _text.SetFont(Fonts.Regular);
            _text.SetTextColor(Colors.Blue);

            container.AddView(_text);


            _view.AddView(container);
            _view.AddView(new AppDivider(_context, Colors.Blue10));
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        /// <summary>
        /// Both data and data.Commenter must be non-null. The header's Param receives the
        /// Commenter, not the Reaction.
        /// </summary>
        public override void ConfigureItem(Reaction data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            _avatar.Param = data.Commenter;
            // Passing null when the commenter's thumbnail is not loaded replaces any avatar left
            // from a recycled row.
            _avatar.SetImage(data.Commenter.ThumbnailLoaded ? data.Commenter.ThumbnailPath.ToFullPath() : null);
            _avatar.Title = data.Commenter.ListDisplayTitle;
            _avatar.Subtitle = data.DisplayPublicationDateTime;

            _text.Text = data.Contents;
        }

        #endregion
    }
}
