using Android.Content;
using Android.Widget;

namespace Zaldenia.Android.CoreElements.Elements
{
    /// <summary>
    /// Check row; subclasses draw the check and hand over the title through TextView.
    /// </summary>
    public class CoreCheckBox : LinearLayout
    {
        public TextView TextView { get; set; }

        public string Text
        {
            get => TextView?.Text;
            set
            {
                if (TextView != null)
                {
                    TextView.Text = value;
                }
            }
        }

        public CoreCheckBox(Context context) : base(context)
        {
        }
    }
}
