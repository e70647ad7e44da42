namespace Zaldenia.Android.GoogleMaps.Overlays
{
    /// <summary>
    /// Something drawn over a map that can be taken off again.
    /// </summary>
    public interface IMapOverlay
    {
        void Remove();
    }
}
