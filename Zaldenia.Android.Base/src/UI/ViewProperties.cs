/*
 * Placement choices that ViewExtensions.AlignToParent turns into RelativeLayout rules.
 */
namespace Zaldenia.Android.UI.ViewProperties
{
    public enum XAlign
    {
        Left,
        Center,
        Right
    }

    public enum YAlign
    {
        Top,
        Center,
        Bottom
    }
}
