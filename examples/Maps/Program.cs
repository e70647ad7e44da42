// Example: a caller of Zaldenia.Android.GoogleMaps; snaps points, asks a route, and shows a MapView on the device whose taps it reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Zaldenia.Android.GoogleMaps.Utils;
using Zaldenia.Android.GoogleMaps.Views;

namespace MapsExample
{
    /// <summary>
    /// A screen holding one MapView with a marker on the harbour; it prints the map's tap events.
    /// </summary>
    public class MapActivity : Activity
    {
        /// <summary>
        /// Shared position: OnMapReady centres the camera on it and marks it, and Main taps the map
        /// there.
        /// </summary>
        internal static readonly LatLng Harbour = new LatLng(52.1, 4.3);
        private MapView _map;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _map = new MapView(this);
            // Init gets the saved state before any map event is hooked; the lifecycle overrides
            // below pass each activity stage on to the map.
            _map.Init(savedInstanceState);
            // The camera and the marker are set only when the map reports ready, not straight
            // after Init.
            _map.OnMapReady += (s, e) =>
            {
                _map.MoveCamera(Harbour, 12f, false);
                _map.AddMarker(Harbour, "Harbour");
            };
            _map.OnMapMarkerClick += (s, e) => Console.WriteLine($"marker tap: {e.Marker.Title} at {Program.Text(e.Marker.Position)}");
            _map.OnMapLocationClick += (s, point) => Console.WriteLine($"map tap at {Program.Text(point)}");
            SetContentView(_map);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _map.OnResume();
        }

        protected override void OnPause()
        {
            // The map is paused and destroyed before base runs, the mirror of OnResume, where base
            // runs first.
            _map.OnPause();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            _map.OnDestroy();
            base.OnDestroy();
        }
    }

    public static class Program
    {
        private const string Key = "example-key";

        public static async Task Main()
        {
            var points = new List<LatLng> { new LatLng(52.0907, 5.1214), new LatLng(52.3676, 4.9041), new LatLng(51.9244, 4.4777) };

            Console.WriteLine("Snapped points:");
            foreach (var point in await GoogleMapsUtils.GetNearestRoads(Key, points))
            {
                Console.WriteLine("  " + Text(point));
            }

            Console.WriteLine("Route through the three waypoints:");
            foreach (var point in (await GoogleMapsUtils.GetDirections(Key, points, GoogleMapsUtils.TravelMode.Driving)).Points)
            {
                Console.WriteLine("  " + Text(point));
            }

            var none = new List<LatLng>();
            // Both results are used without a null check, so this line depends on each call giving
            // an object even for an empty list.
            Console.WriteLine($"No points: {(await GoogleMapsUtils.GetNearestRoads(Key, none)).Count} snapped, {(await GoogleMapsUtils.GetDirections(Key, none)).Points.Count} route points");

            // The device starts its app first; the example's own screen then goes on top.
            var device = Stubs.Device.Start(null);
            device.Screen();
            // StartLauncher is posted to the app's UI thread, and the next Screen returns a dump
            // that includes MapActivity.
            Host.Post(() => Host.StartLauncher(typeof(MapActivity)));
            var screen = device.Screen();
            // Only the part of the dump from the MapActivity header on is printed.
            Console.Write(screen.Substring(screen.IndexOf("== MapActivity")));
            // The view's number comes from the dump's "[n] MapView camera=" entry, so "[4] MapView
            // camera=..." gives 4, which both taps then use.
            var map = int.Parse(Regex.Match(screen, @"\[(\d+)\] MapView camera=").Groups[1].Value);
            // The first tap is aimed at the marker's own position and the second away from it, at
            // 52.2,4.5.
            device.Map(map, MapActivity.Harbour.Latitude, MapActivity.Harbour.Longitude);
            device.Map(map, 52.2, 4.5);
            device.Quit();
        }

        /// <summary>
        /// Invariant culture keeps a dot as separator, and 0.##### drops trailing zeros, so Harbour
        /// prints as "52.1,4.3".
        /// </summary>
        internal static string Text(LatLng point) => FormattableString.Invariant($"{point.Latitude:0.#####},{point.Longitude:0.#####}");
    }
}
