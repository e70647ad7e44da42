/*
 * Bridges the Java map-ready callback to a .NET event: OnMapReady stores the map in Map before
 * raising OnGoogleMapReady, so handlers can read it.
 */
using Android.Gms.Maps;
using System;

namespace Zaldenia.Android.GoogleMaps.Utils
{
    public class GoogleMapsReadyCallback : Java.Lang.Object, IOnMapReadyCallback
    {
        public event EventHandler OnGoogleMapReady;

        public GoogleMap Map { get; private set; }

        public void OnMapReady(GoogleMap googleMap)
        {
            Map = googleMap;

            OnGoogleMapReady?.Invoke(this, EventArgs.Empty);
        }
    }
}
