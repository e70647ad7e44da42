/*
 * Tab label that fills its slot with centered 16sp text and switches its font, text colour and
 * background by selection state.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.UI;

namespace CyveTo.Droid.UI.Views
{
    
    public class SpecieTab : TextView
    {
        
        public SpecieTab(Context context) : base(context)
        {
            Init();
        }
        
        private void Init()
        {
            LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            Gravity = GravityFlags.Center;
            
            this.SetSize(16);
            this.SetFont(Fonts.Medium);
        }

        public  void SetSelected(bool selected)
        {
            // Selected gives medium Blue text on white; unselected gives regular Blue50 text on a
            // Blue5 background.
            this.SetFont(selected ? Fonts.Medium : Fonts.Regular);
            SetTextColor(selected ? Colors.Blue : Colors.Blue50);
            SetBackgroundColor(selected ? Color.White : Colors.Blue5);
        }
        
    }
    
}
