/*
 * One filter entry: a button-style Blue5 background holding a single line of 16sp text whose
 * content and colour the caller sets.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;
using static Zaldenia.Android.UI.ViewBuilder;

namespace CyveTo.Droid.UI.Views
{
    
    public class FishFilterView : LinearLayout
    {
        
        private Context _context;
        
        private TextView _text;
        
        public FishFilterView(Context context) : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            
            Orientation = Orientation.Vertical;
            // Entries stacked one under another are spaced by the 8dp bottom margin, and the text
            // sits 16dp in from the left, centered vertically.
            Background = Drawables.ButtonBackground(Colors.Blue5);
            SetGravity(GravityFlags.CenterVertical);
            this.SetMarginBottom(8.DpToPx());
            this.SetPaddingLeft(16.DpToPx());
            
            _text = _context.CreateView<TextView>(Match, Wrap);
            _text.SetSize(16);
            _text.SetFont(Fonts.Regular);
            AddView(_text);
        }

        public string Text
        {
            get => _text.Text;
            set => _text.Text = value;
        }
        
        /// <summary>
        /// Until Text and SetTextColor are used, the text is empty and keeps the TextView's default
        /// colour.
        /// </summary>
        public void SetTextColor(Color color)
        {
            _text.SetTextColor(color);
        }
        
    }
    
}
