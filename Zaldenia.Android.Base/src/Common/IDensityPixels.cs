/*
 * Contract for converting density-independent pixels to physical pixels.
 */
namespace Zaldenia.Android.Base.Common
{
    public interface IDensityPixels
    {
        int DpToPx(int dp);
    }
}
