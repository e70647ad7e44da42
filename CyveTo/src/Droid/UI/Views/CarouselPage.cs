/*
 * Full-size carousel slide that shows one item's picture and opens that item's link when tapped.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.UI;
using CyveTo.Core.BL;
using static Zaldenia.Android.UI.ViewBuilder;

namespace CyveTo.Droid.UI.Views
{
    
    public class CarouselPage : LinearLayout
    {
        
        private Context _context;
        private CarouselItem _item;
        private ImageView _image;
        
        public CarouselPage(Context context, CarouselItem item) : base(context)
        {
            // The item must be stored before Init, because Init reads its Image right away to
            // start loading.
            _item = item; 
            Init(context);
        }
        
        private void Init(Context context)
        {
            _context = context;
            
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            
            Orientation = Orientation.Vertical;
            SetBackgroundColor(Colors.Blue10);

            _image = _context.CreateView<ImageView>(Match, Match);
            // FitXy stretches the picture over the whole page, so its aspect ratio is not kept.
            _image.SetScaleType(ImageView.ScaleType.FitXy);
            AddView(_image);

            // Glide loads the picture asynchronously, so the page shows only its Blue10 background
            // until the image arrives.
            Com.Bumptech.Glide.Glide.With(_context).Load(_item.Image).Into(_image);

            Click -= OnClick;
            Click += OnClick;
        }

        private void OnClick(object sender, EventArgs e)
        {
            _item.OpenLink();
        }
        
    }
    
}
