/*
 * Styles snackbars with green text, white action text and a background matching Colors.Blue's hex,
 * raised by the caller's bottom margin.
 */
using Android.Graphics;

namespace CyveTo.Droid
{
    public class SnackbarStyle : Zaldenia.Android.Base.UI.Snackbar.SnackbarStyle
    {
        #region Constructors

        public SnackbarStyle(int bottom)
        {
            CustomStyle = true;
            TextColor = (int) Colors.Green;
            ActionTextColor = (int) Color.White;
            BackgroundColor = "#0C123F";
            MarginBottom = bottom;
        }

        #endregion
    }
}
