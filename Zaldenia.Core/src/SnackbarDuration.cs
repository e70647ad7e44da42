/*
 * Two snackbar lengths; Short is the default value, 0.
 */
namespace Zaldenia.Core
{
    public enum SnackbarDuration
    {
        Short,
        Long
    }
}
