using Android.Content;
using Android.Runtime;
using Android.Widget;
using Com.Bumptech.Glide;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using CyveTo.Core.BL;

namespace CyveTo.Droid.UI.ViewHolder.ListItems
{
	/// <summary>
	/// A square thumbnail cell in a grid of four catch photos.
	/// </summary>
	public class CaptureThumbViewHolder : GenericRecyclerViewHolder<Capture>
	{
		private LinearLayout _view;
		private Context _context;

		private ImageView _image;

		/// <summary>
		/// This is worked out once per holder: the screen width minus 6dp, split into four. For
		/// example, 1080px at 3x density gives (1080 - 18) / 4 = 265px.
		/// </summary>
		private int _width = (ScreenUtils.GetScreenWidth () - 6.DpToPx ()) / 4;

		public CaptureThumbViewHolder (Android.Views.View itemView) : base (itemView)
		{
			_view = itemView as LinearLayout;
			_context = _view.Context;
			
			_view.LayoutParameters = new LinearLayout.LayoutParams (_width, _width);
			_view.Orientation = Orientation.Vertical;
			_view.SetBackgroundColor (Colors.Blue5);
			
			_image = ViewBuilder.CreateView<ImageView> (_context, ViewBuilder.Match, ViewBuilder.Match);
			_image.SetScaleType (ImageView.ScaleType.CenterCrop);

			_view.AddView (_image);
		}

		public override void ConfigureItem (Capture data, int position, int count, int selected, Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
		{
			// A null capture leaves whatever image the recycled cell was already showing.
			if (data == null)
			{
				return;
			}

			if (data.ThumbnailLoaded)
			{
				Com.Bumptech.Glide.Glide.With (_context).Load (data.ThumbnailProfilePath.ToFullPath ()).Into (_image);
			}
			else
			{
				// The placeholder is shown until the thumbnail file is marked as loaded, so Glide
				// never gets a path that is not ready; a pending load of the earlier capture is
				// cancelled first.
				Com.Bumptech.Glide.Glide.With (_context).Clear (_image);
				_image.SetImageDrawable (Drawables.ImagePlaceholder);
			}
		}
	}
}
