using Android.Gms.Maps.Model;

namespace Zaldenia.Android.GoogleMaps.Maps
{
    public static class MapViewExtensions
    {
        /// <summary>
        /// Moves the camera to the position at the zoom level without animation.
        /// </summary>
        public static void MoveCamera(this Views.MapView map, LatLng position, float zoom)
        {
            map.MoveCamera(position, zoom, false);
        }
    }
}
