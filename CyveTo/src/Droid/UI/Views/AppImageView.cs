/*
 * Shows an image in a blue-tinted frame and runs a command when the frame is tapped. A centered
 * placeholder and a spinner sit beneath the image. Callers switch between these states through the
 * three visibility properties. The placeholder and spinner start hidden.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;
using static Zaldenia.Android.UI.ViewBuilder;

namespace CyveTo.Droid.UI.Views
{
    
    public class AppImageView : RelativeLayout
    {
        private Context _context;
        private ZaldeniaCommand _command;

        private ImageView _noImage;
        public ImageView Image;
        private CircleProgressView _loader;
        
        public AppImageView(Context context, ZaldeniaCommand command) : base(context)
        {
            _command = command;
            Init(context);
        }
        
        private void Init(Context context)
        {
            _context = context;
            
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            SetBackgroundColor(Colors.Blue5);

            // Fixed 132dp square, centered; it appears only once a caller sets NoImageVisibility
            // to Visible.
            _noImage = _context.CreateView<ImageView>(132.DpToPx(), 132.DpToPx());
            _noImage.SetImageDrawable(Drawables.ImageNotAvailable);
            _noImage.Visibility = ViewStates.Gone;
            AddView(_noImage);
            _noImage.CenterInParent();

            _loader = _context.CreateView<CircleProgressView>(24.DpToPx(), 24.DpToPx());
            _loader.SetThickness(2);
            _loader.Visibility = ViewStates.Gone;
            _loader.SetColor(Colors.Blue);
            AddView(_loader);
            _loader.CenterInParent();
            
            // Added last and filling the parent, so it is drawn above the placeholder and spinner;
            // it must be hidden for either of them to be seen.
            Image = _context.CreateView<ImageView>(Match, Match);
            Image.SetScaleType(ImageView.ScaleType.CenterCrop);
            // Removing before adding keeps one handler attached; the tap is caught on the whole
            // layout, not only on Image.
            Click -= OnImageClick;
            Click += OnImageClick;
            AddView(Image);
        }

        public void SetCommand(ZaldeniaCommand command)
        {
            _command = command;
        }

        private void OnImageClick(object sender, EventArgs e)
        {
            // The command can be null or replaced later through SetCommand; a tap with no command
            // does nothing.
            _command?.Execute();
        }

        public ViewStates ImageVisibility
        {
            get => Image.Visibility;
            set => Image.Visibility = value;
        }
        
        public ViewStates LoaderVisibility
        {
            get => _loader.Visibility;
            set => _loader.Visibility = value;
        }
        
        public ViewStates NoImageVisibility
        {
            get => _noImage.Visibility;
            set => _noImage.Visibility = value;
        }
    }
    
}
