/*
 * Builds one user row in code: a round avatar, the full name, and a 60dp tap area on the right
 * holding a follow status icon, with a divider underneath. The constructor wires two handlers. A
 * tap on the row runs the tapped command, and a tap on the status area runs the follow command,
 * both with the user stored in _item. ConfigureItem loads the avatar or a default icon, sets the
 * name and status icon, and adds bottom space under the last row when it shows the unfollow icon.
 */
#region --- DEPENDENCIES ---

using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;
using CyveTo.Core;
using CyveTo.Core.BL;
using CyveTo.Droid.UI.Elements;
using Color = Android.Graphics.Color;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class UserViewHolder : GenericRecyclerViewHolder<User>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;

        /// <summary>
        /// Either command may be null. Both handlers call them with ?., so a missing command makes
        /// that tap do nothing.
        /// </summary>
        private ZaldeniaCommand _itemTapped;
        private ZaldeniaCommand _itemFollow;

        private ImageView _avatar;
        private TextView _name;
        private ImageView _status;

        /// <summary>
        /// The User from the last bind. It stays null until ConfigureItem first runs, so a tap
        /// before that would pass null to the command.
        /// </summary>
        private User _item;

        #endregion

        #region --- CONSTRUCTOR ---

        public UserViewHolder(View itemView, ZaldeniaCommand itemTapped, ZaldeniaCommand itemFollow) : base(itemView)
        {
            _view = itemView as LinearLayout;
            // itemView must be a LinearLayout. Otherwise the cast yields null and reading Context
            // throws.
            _context = _view.Context;

            _itemTapped = itemTapped;
            _itemFollow = itemFollow;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;            

            // CONTAINER

            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 60.DpToPx());
            container.Orientation = Orientation.Horizontal;
            // Only the left side gets 16dp of padding, so the 60dp status area sits flush against
            // the right edge.
            container.SetPadding(16.DpToPx(), 0,0,0);
            container.SetGravity(GravityFlags.CenterVertical);

            // AVATAR

            _avatar = ViewBuilder.CreateView<ImageView>(_context, 40.DpToPx(), 40.DpToPx());
            _avatar.SetMarginRight(8.DpToPx());

            // NAME

            _name = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Wrap);            
            _name.SetFont(Fonts.Medium);
            _name.SetSize(16.0f);
            _name.SetTextColor(Colors.Blue);

            // The row handler is attached to the container, so taps anywhere outside the status
            // area run the tapped command.
            container.Click -= OnHolderClick;
            container.Click += OnHolderClick;
            
            // PLUS

            var circle = ViewBuilder.CreateView<LinearLayout>(_context, 60.DpToPx(), 60.DpToPx());
            circle.SetGravity(GravityFlags.Center);

            // The circle handles its own clicks, so a tap inside it runs the follow command and
            // does not reach the row handler.
            circle.Click -= OnAddClick;
            circle.Click += OnAddClick;

            _status = ViewBuilder.CreateView<ImageView>(_context, 30.DpToPx(), 30.DpToPx());
            // The green tint applies to whichever drawable ConfigureItem sets later, whether add
            // or remove.
            _status.SetColorFilter(Colors.Green);

            circle.AddView(_status);

            // CONTAINER

            container.AddView(_avatar);
            container.AddView(_name);
            _name.SetWeight(1);
            container.AddView(circle);

            // ASSIGN MAIN VIEWS

            _view.AddView(container);
            _view.AddView(new AppDivider(_context, Colors.Blue10));
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        public override void ConfigureItem(User data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            // data must not be null. It is kept so the click handlers act on the user this holder
            // currently shows.
            _item = data;

            // The loaded thumbnail is cropped to a circle. Otherwise Clear cancels any pending
            // request first, so an earlier load cannot replace the default avatar set next.
            if (_item.ThumbnailLoaded)
            {
                Glide.With(_context)
                    .Load(_item.ThumbnailPath.ToFullPath())
                    .Apply(new RequestOptions().CircleCrop())
                    .Into(_avatar);
            }

            else
            {
                Glide.With(_context).Clear(_avatar);
                _avatar.SetImageDrawable(Drawables.IconAvatar);
            }
            
            _name.Text = _item.FullName;

            // Each case overwrites the icon, so a recycled holder never keeps an earlier user's
            // status. A FriendIcon value outside these three cases would keep the icon from the
            // previous bind.
            switch (_item.FriendIcon)
            {
                case FriendIcon.Follow:
                    _status.SetImageDrawable(Drawables.IconAdd);
                    break;

                case FriendIcon.UnFollow:
                    _status.SetImageDrawable(Drawables.IconRemove);
                    break;

                case FriendIcon.None:
                    _status.SetImageDrawable(null);
                    break;
            }

            // Adds 90dp of space under the last row when it shows unfollow, to make room below the
            // list; every other row has none.
            if (_item.FriendIcon == FriendIcon.UnFollow && position == count - 1)
            {
                // For example, with count 5 only position 4 can get the 90dp, and only when its
                // icon is UnFollow.
                _view.SetMarginBottom(90.DpToPx());
            }
            else
            {
                // The reset matters because holders are recycled. Without it, a holder that was
                // once the last row would keep its 90dp on later rows.
                _view.SetMarginBottom(0);
            }
        }

        #endregion

        #region --- EVENTS ---

        private void OnHolderClick(object sender, System.EventArgs e)
        {
            // Passes the user from the latest bind.
            _itemTapped?.Execute(_item);
        }

        private void OnAddClick(object sender, System.EventArgs e)
        {
            // Passes the same stored user to the follow command.
            _itemFollow?.Execute(_item);
        }

        #endregion
    }
}
