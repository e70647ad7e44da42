/*
 * Builds one species row in code: an 80dp-wide picture, a title filling the free width, and a
 * small check holder that is left out when hasCheck is false, with a divider underneath.
 * ConfigureItem loads the picture through Glide when the species has a loaded thumbnail and
 * otherwise clears it. Custom species always end with no picture. It then sets the title. Whether
 * the check holder shows is fixed when the holder is created.
 */
#region --- DEPENDENCIES ---

using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using CyveTo.Core.BL;
using CyveTo.Droid.UI.Elements;
using Color = Android.Graphics.Color;

#endregion

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
    public class SpecieViewHolder : GenericRecyclerViewHolder<Specie>
    {
        #region --- MEMBERS ---

        private LinearLayout _view;
        private Context _context;

        /// <summary>
        /// Read only in the constructor. Changing it after construction has no effect on the
        /// layout.
        /// </summary>
        private bool _hasCheck;

        private ImageView _fish;
        private TextView _title;
        private ImageView _check;

        #endregion

        #region --- CONSTRUCTOR ---

        public SpecieViewHolder(View itemView, bool hasCheck = true) : base(itemView)
        {
            _view = itemView as LinearLayout;
            // itemView must be a LinearLayout. Otherwise the cast yields null and reading Context
            // throws.
            _context = _view.Context;

            _hasCheck = hasCheck;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            // CONTAINER

            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 60.DpToPx());
            container.Orientation = Orientation.Horizontal;
            container.SetGravity(GravityFlags.CenterVertical);
            container.SetPadding(16.DpToPx(), 0);

            // FISH

            _fish = ViewBuilder.CreateView<ImageView>(_context, 80.DpToPx(), ViewBuilder.Wrap);
            // CenterCrop fills the 80dp width and trims whatever overflows.
            _fish.SetScaleType(ImageView.ScaleType.CenterCrop);
            _fish.SetMarginRight(8.DpToPx());

            // TITLE

            _title = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Wrap);
            _title.SetSize(16.0f);
            _title.SetFont(Fonts.Medium);
            _title.SetTextColor(Colors.Blue);

            // CHECK HOLDER

            var holder = ViewBuilder.CreateView<LinearLayout>(_context, 36.DpToPx(), 20.DpToPx());
            holder.SetGravity(GravityFlags.Center);
            // A Gone holder takes no space, so the weighted title spreads over its 36dp.
            if (!_hasCheck)
            {
                holder.Visibility = ViewStates.Gone;
            }


            // A 20dp square centred inside the 36×20dp holder.
            _check = ViewBuilder.CreateView<ImageView>(_context, 20.DpToPx(), 20.DpToPx());
            _check.SetBackgroundColor(Color.DeepPink);

            holder.AddView(_check);

            // CONTAINER

            container.AddView(_fish);
            container.AddView(_title);
            // The weight is set after AddView, and with the title's 0 width it makes the title
            // fill the space between the picture and the holder.
            _title.SetWeight(1);
            container.AddView(holder);

            // ASSIGN MAIN VIEWS

            _view.AddView(container);
            _view.AddView(new AppDivider(_context, Colors.Blue10));
        }

        #endregion

        #region --- INTERFACE [IGenericRecyclerAdapter<T>] ---

        public override void ConfigureItem(Specie data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter)
        {
            // Without a loaded thumbnail the image and pending load from a recycled row are
            // cleared; custom species clear it below.
            if (data.ThumbnailLoaded)
            {
                // The condition checks ThumbnailLoaded, but the path loaded is ImagePath expanded
                // by ToFullPath, and the request uses the holder's _context.
                Glide.With(_context)
                    .Load(data.ImagePath.ToFullPath())
                    .Into(_fish);
            }
            else
            {
                Glide.With(_context).Clear(_fish);
            }

            if (data.IsCustom)
            {
                // This runs after either branch, so a custom species ends the bind with no
                // drawable, whatever ThumbnailLoaded said.
                _fish.SetImageDrawable(null);
            }

            _title.Text = data.ListDisplayTitle;
        }

        #endregion
    }
}
