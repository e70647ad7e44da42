/*
 * Draws a white 70dp-high header row: a round 40dp avatar on the left, then a title and a faded
 * subtitle that take the remaining width, then a small action button that stays hidden until a
 * command is given. Tapping the text area runs the command passed to the constructor with the
 * current Param value. The avatar loads through Glide with a circle crop, and a placeholder is
 * shown from construction until a URL is set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Zaldenia.Core.Commands;

namespace CyveTo.Droid.UI.Elements
{
    public class AppAvatarHeader : LinearLayout
    {
        private Context _context;
        private bool _includePadding;
        private ImageView _avatar;
        private TextView _title;
        private TextView _subtitle;
        private AppTinyButton _follow;
        /// <summary>
        /// Optional; when null, taps on the text area do nothing.
        /// </summary>
        private ZaldeniaCommand _command;

        /// <summary>
        /// Passed unchanged to _command on each tap, so callers set it to whatever that command
        /// expects.
        /// </summary>
        public object Param { get; set; }

        public AppAvatarHeader(Context context, bool includePadding = true, ZaldeniaCommand command = null) : base(context)
        {
            _includePadding = includePadding;
            _command = command;
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;

            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            Orientation = Orientation.Vertical;

            // The fixed 70dp height and centred gravity keep the avatar, the text and the button
            // vertically aligned.
            var top = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 70.DpToPx());
            top.Orientation = Orientation.Horizontal;
            top.SetBackgroundColor(Color.White);
            // When includePadding is false, the row sits flush with its parent's edges, for
            // parents that already pad.
            if (_includePadding)
            {
                top.SetPadding(16.DpToPx(), 0);
            }
            top.SetGravity(GravityFlags.CenterVertical);

            _avatar = ViewBuilder.CreateView<ImageView>(_context, 40.DpToPx(), 40.DpToPx());

            _avatar.SetMarginRight(8.DpToPx());

            // Width 0 plus the weight of 1 set below makes this column take all the space left
            // between the avatar and the follow button.
            var contentContainer = ViewBuilder.CreateView<LinearLayout>(_context, 
                0, ViewBuilder.Match);
            contentContainer.Orientation = Orientation.Vertical;
            contentContainer.SetGravity(GravityFlags.CenterVertical);

            // Only the text column is clickable here; the avatar image and the follow button are
            // not wired to _command.
            contentContainer.Click -= OnAvatarClick;
            contentContainer.Click += OnAvatarClick;

            _title = ViewBuilder.CreateView<TextView>(_context,
            ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetSize(16f);
            _title.SetFont(Fonts.Medium);
            _title.SetTextColor(Colors.Blue);

            _subtitle = ViewBuilder.CreateView<TextView>(_context,
            ViewBuilder.Match, ViewBuilder.Wrap);
            _subtitle.SetSize(12f);
            _subtitle.SetFont(Fonts.Regular);
            _subtitle.SetTextColor(Colors.Blue);
            _subtitle.Alpha = 0.5f;

            contentContainer.AddView(_title);
            contentContainer.AddView(_subtitle);

            top.AddView(_avatar);
            top.AddView(contentContainer);

            contentContainer.SetWeight(1f);

            _follow = ViewBuilder.CreateView<AppTinyButton>(_context, ViewBuilder.Wrap, ViewBuilder.Wrap);
            // Gone rather than Invisible, so the text column also uses the button's space until
            // SetCommand reveals it.
            _follow.Visibility = ViewStates.Gone;

            top.AddView(_follow);

            AddView(top);

            // Loads the placeholder right away so the avatar is never blank before a real URL
            // arrives.
            SetImage(null);
        }

        private void OnAvatarClick(object sender, EventArgs e)
        {
            _command?.Execute(Param);
        }

        public void SetImage(string url)
        {
            // Null, empty or whitespace-only URLs all fall back to the bundled placeholder, which
            // gets the same circle crop.
            if (!string.IsNullOrWhiteSpace(url))
            {
                //profile picture
                Glide.With(_context)
                    .Load(url)
                    .Apply(new RequestOptions().CircleCrop())
                    .Into(_avatar);
            }
            else
            {
                //placeholder
                Glide.With(_context)
                    .Load(Resource.Drawable.avatar_placeholder)
                    .Apply(new RequestOptions().CircleCrop())
                    .Into(_avatar);
            }
        }

        /// <summary>
        /// The follow command takes priority; edit is used only when follow is null. When both are
        /// null, the button stays in its current state, hidden by default.
        /// </summary>
        public void SetCommand(ZaldeniaCommand follow, ZaldeniaCommand edit)
        {
            if (follow == null && edit == null)
            {
                return;
            }

            _follow.SetCommand(follow ?? edit);
            _follow.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Sets the button label only and does not make the button visible; that happens in
        /// SetCommand.
        /// </summary>
        public void SetCommandText(string text)
        {
            _follow.Text = text;
        }

        public string Title { get { return _title.Text; } set { _title.Text = value; } }

        public string Subtitle { get { return _subtitle.Text; } set { _subtitle.Text = value; } }
    }
}
