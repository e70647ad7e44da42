/*
 * Load stage: NotLoaded until Spawn, then Loading, then Loaded.
 */
namespace Zaldenia.Core.ViewModels
{
    public enum ViewmodelState
    {
        NotLoaded,
        Loading,
        Loaded
    }
}
