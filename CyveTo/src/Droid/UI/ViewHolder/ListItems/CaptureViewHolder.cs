/*
 * Builds one capture feed row in code and rebinds it for each item the list adapter hands over.
 * The constructor stacks three parts once: a carousel, a block with an avatar header and a
 * picture, and a loader strip. ConfigureItem then sets their visibility and content. A null
 * Capture stands for the loading row, where only the loader (plus the placeholder picture) shows.
 * The bound item stays in _item, so a tap on the middle block passes that item to the view model's
 * item command. The carousel appears only at position 0, and only when the view model reports
 * carousel items.
 */
#region --- DEPENDENCIES ---

using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Collections.Adapters;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI.Elements;
using Double = System.Double;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class CaptureViewHolder : GenericRecyclerViewHolder<Capture>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;
        private MainViewModel _viewModel;
        private MainActivity _activity;

        private AppCarouselView _carousel;
        private AppAvatarHeader _avatar;

        private ImageView _noImage;
        private ImageView _image;

        private LinearLayout _loader;

        /// <summary>
        /// The Capture from the last ConfigureItem call. It is null before the first bind and while
        /// the loading row is bound, and OnItemClick reads it.
        /// </summary>
        private Capture _item;

        #endregion

        #region --- CONSTRUCTOR ---

        public CaptureViewHolder(View itemView, MainViewModel viewModel, MainActivity activity) : base(itemView)
        {
            // itemView must be a LinearLayout. Otherwise the cast yields null and reading Context
            // on the next line throws.
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _viewModel = viewModel;
            _activity = activity;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            #region _carousel

            // The carousel is a fixed 175dp tall and starts hidden. ConfigureItem alone decides
            // when it appears and what it holds.
            _carousel = ViewBuilder.CreateView<AppCarouselView>(_context, ViewBuilder.Match, 175.DpToPx());
            _carousel.Visibility = ViewStates.Gone;

            #endregion

            #region _container

            // The avatar header and the picture share this container, so the single click handler
            // below covers both of them.
            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.Orientation = Orientation.Vertical;

            // AVATAR

            _avatar = ViewBuilder.CreateView<AppAvatarHeader>(_context, ViewBuilder.Match, ViewBuilder.Wrap, true, _viewModel.C_UserTapped);
            _avatar.SetMarginTop(8.DpToPx());

            // IMAGE

            var image = ViewBuilder.CreateView<RelativeLayout>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            image.SetBackgroundColor(Colors.Blue5);

            // The 132dp placeholder is added before _image in the RelativeLayout, so _image draws
            // over it. When _image has no picture, the placeholder shows through.
            _noImage = ViewBuilder.CreateView<ImageView>(_context, 132.DpToPx(), 132.DpToPx());
            _noImage.SetImageDrawable(Drawables.ImageNotAvailable);

            _image = ViewBuilder.CreateView<ImageView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);            
            _image.SetScaleType(ImageView.ScaleType.CenterCrop);

            image.AddView(_noImage);
            _noImage.CenterInParent();

            image.AddView(_image);

            #endregion

            // CONTAINER

            container.AddView(_avatar);
            container.AddView(image);

            // Removing the handler before adding it keeps at most one subscription, even if this
            // wiring ever runs twice on the same container.
            container.Click -= OnItemClick;
            container.Click += OnItemClick;

            #region _loader

            // The loading strip is 150dp tall with a 30dp green spinner 25dp from its top. It
            // stays hidden until a null item is bound.
            _loader = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 150.DpToPx());
            _loader.Visibility = ViewStates.Gone;
            _loader.SetGravity(GravityFlags.CenterHorizontal);
            _loader.SetBackgroundColor(Android.Graphics.Color.White);

            var progress = ViewBuilder.CreateView<CircleProgressView>(_context, 30.DpToPx(), 30.DpToPx());
            progress.SetMarginTop(25.DpToPx());
            progress.SetThickness(2);
            progress.SetColor(Colors.Green);

            _loader.AddView(progress);

            #endregion

            // ASSIGN MAIN VIEWS

            _view.AddView(_carousel);
            // The vertical order is carousel, then the avatar and picture block, then the loader.
            _view.AddView(container);
            _view.AddView(_loader);
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        /// <summary>
        /// The visibility steps run before the null check, so the loading row also resets views
        /// left over from a recycled capture row. All content steps come after that check.
        /// </summary>
        public override void ConfigureItem(Capture data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            _item = data;

            // Param is set even to null, so a recycled header cannot keep the previous capture.
            _avatar.Param = _item;
            _avatar.Visibility = _item == null ? ViewStates.Gone : ViewStates.Visible;

            _image.Visibility = _item == null ? ViewStates.Gone : ViewStates.Visible;

            // For example, binding null shows the loader and hides the avatar and picture, while
            // binding a Capture does the reverse.
            _loader.Visibility = _item == null
                ? ViewStates.Visible
                : ViewStates.Gone;

            // The carousel is only shown on the row at position 0; every later row hides it.
            if (position == 0)
            {
                // At position 0 the carousel is filled from the view model and activity each time
                // the row is bound, and only when HasCarouselItems is true.
                if (_viewModel.HasCarouselItems)
                {
                    _carousel.SetData(_viewModel, _activity);
                    _carousel.Visibility = ViewStates.Visible;
                }

                else
                {
                    _carousel.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                _carousel.Visibility = ViewStates.Gone;
            }

            // The loading row stops here, because every step below reads _item and its Owner.
            if (_item == null)
            {
                return;
            }

            // Passing null when the owner's thumbnail is not loaded makes the header drop any
            // avatar left from a previous row.
            _avatar.SetImage(_item.Owner.ThumbnailLoaded ? _item.Owner.ThumbnailPath.ToFullPath() : null);
            _avatar.Title = _item.ListDisplayTitle;
            _avatar.Subtitle = _item.DisplayCaughtOnHome;

            // Without a loaded thumbnail _image and its pending load are cleared, so a reused
            // holder shows no picture of the row it showed before.
            if (_item.ThumbnailLoaded)
            {
                // The picture is loaded with the context passed into ConfigureItem, not with
                // _context. The path is expanded by ToFullPath before loading.
                Glide.With(context)
                    .Load(_item.ThumbnailPath.ToFullPath())
                    .Into(_image);
            }
            else
            {
                Glide.With(context).Clear(_image);
            }
        }

        #endregion

        #region --- EVENTS ---

        /// <summary>
        /// A null-conditional call, so a missing command makes the tap do nothing. While the loader
        /// row is bound, _item is null and the tap does nothing either.
        /// </summary>
        private void OnItemClick(object sender, System.EventArgs e)
        {
            if (_item != null) _viewModel.C_ItemTapped?.Execute(_item);
        }

        #endregion
    }
}
