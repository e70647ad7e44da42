/*
 * Stores the ring thickness and colour of a circular spinner; each setter records the new value
 * and calls Invalidate so the view is drawn again with it.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Zaldenia.Android.Base.UI.Progress
{
    /// <summary>
    /// Indeterminate circular spinner.
    /// </summary>
    public class CircleProgressView : View
    {
        /// <summary>
        /// Ring thickness in dp.
        /// </summary>
        public int Thickness { get; private set; } = 4;

        public Color Color { get; private set; } = Color.Black;

        public CircleProgressView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Takes dp, matching Thickness; the loader dialog passes 2.
        /// </summary>
        public void SetThickness(int dp)
        {
            Thickness = dp;
            Invalidate();
        }

        public void SetColor(Color color)
        {
            Color = color;
            Invalidate();
        }
    }
}
