/*
 * Layout direction for lists; Vertical is the first member and so the default value.
 */
namespace Zaldenia.Android.Lists.Common
{
    public enum OrientationType
    {
        Vertical,
        Horizontal
    }
}
