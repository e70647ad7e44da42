/*
 * Shows a loader dialog themed with a light blue background, a green main color and an Alpha of 0,
 * handed to the CoreLoaderDialog base.
 */
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.UI.Dialog.Theme;

namespace CyveTo.Droid.UI.Elements
{
    [Default]
    public class AppLoader : CoreLoaderDialog
    {
        public AppLoader(Android.Content.Context context) : base(context, new DialogTheme()
        {
            BackgroundColor = Colors.Blue5,
            Alpha = 0,
            MainColor = Colors.Green,
        })
        {
        }
    }
}
