namespace Zaldenia.Android.Base.UI.Snackbar
{
    /// <summary>
    /// Looks of a snackbar; the values are applied only when CustomStyle is set.
    /// </summary>
    public class SnackbarStyle
    {
        public bool CustomStyle { get; set; }

        /// <summary>
        /// ARGB colour of the message.
        /// </summary>
        public int TextColor { get; set; }

        /// <summary>
        /// ARGB colour of the action.
        /// </summary>
        public int ActionTextColor { get; set; }

        /// <summary>
        /// Background as a hex string, e.g. "#0C123F".
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Distance in px from the bottom of the screen.
        /// </summary>
        public int MarginBottom { get; set; }
    }
}
