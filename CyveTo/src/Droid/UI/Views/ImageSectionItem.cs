/*
 * Form section cell that shows a picture through an AppImageView, with a round edit badge in its
 * lower-left corner. SetImage loads the given bytes with Glide. For null bytes it swaps the image
 * layer for the placeholder instead. Taps go to whichever command the Command property last set.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide.Load.Engine;
using Zaldenia.Android.UI;
using Zaldenia.Android.UI.ViewProperties;
using Zaldenia.Core.Commands;
using Zaldenia.Core.FormBuilder;
using static Zaldenia.Android.UI.ViewBuilder;

namespace CyveTo.Droid.UI.Views
{
    
    public class ImageSectionItem : RelativeLayout
    {
        
        private Context _context;
        private ZaldeniaCommand _command;
        public ZaldeniaCommand Command
        {
            get => _command; 
            // The inner AppImageView keeps its own reference, so a new command has to be forwarded
            // to it as well.
            set
            {
                _command = value;
                _image?.SetCommand(_command);
            }
        }
        private SectionItem _item;
        
        private AppImageView _image;
        private LinearLayout _edit;
        
        public ImageSectionItem(Context context) : base(context)
        {
            Init(context);
        }
        
        private void Init(Context context)
        {
            _context = context;
            
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

            _image = _context.CreateView<AppImageView>(Match, Match, Command);
            // The spinner is kept hidden here; this cell only switches between the image and the
            // placeholder.
            _image.LoaderVisibility = ViewStates.Gone;
            AddView(_image);
            
            _edit = _context.CreateView<LinearLayout>(40.DpToPx(), 40.DpToPx());
            _edit.SetGravity(GravityFlags.Center);
            _edit.SetMarginLeft(16.DpToPx());
            _edit.SetMarginBottom(16.DpToPx());
            
            // A 40dp square with a 20dp corner radius, half its side, so the white background
            // becomes a full circle.
            GradientDrawable circle = new GradientDrawable();
            circle.SetColor((int) Color.White);
            circle.SetCornerRadius(20.DpToPx());
            _edit.Background = circle;
            
            ImageView imageEdit = _context.CreateView<ImageView>(20.DpToPx(), 20.DpToPx()); 
            imageEdit.SetColorFilter(Colors.Green);
            imageEdit.SetImageDrawable(Drawables.IconEdit);
            _edit.AddView(imageEdit);
            
            AddView(_edit);
            _edit.AlignToParent(XAlign.Left, YAlign.Bottom);
        }

        public void SetImage(byte[] bytes)
        {
            if (bytes != null)
            {
                Com.Bumptech.Glide.Request.RequestOptions options = new Com.Bumptech.Glide.Request.RequestOptions();
                // Disk caching is turned off, so Glide keeps no on-disk copy of the raw bytes.
                options.InvokeDiskCacheStrategy(DiskCacheStrategy.None);

                Com.Bumptech.Glide.Glide.With(_context).Load(bytes).Apply(options).Into(_image.Image);
            }
            else
            {
                // Hiding the full-size image layer is what lets the centered placeholder
                // underneath show through.
                _image.NoImageVisibility = ViewStates.Visible;
                _image.ImageVisibility = ViewStates.Gone;
            }
        }
    }
    
}
