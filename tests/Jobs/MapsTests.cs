/*
 * Starts its own server instance on a free port, points the maps utilities at it through
 * GOOGLE_MAPS_HOST, and asks for a walking route through three points. The route must equal those
 * points in order, and an empty point list must give an empty route. The variable is cleared and
 * the server stopped in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using Xunit;
using Zaldenia.Android.GoogleMaps.Utils;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class MapsTests
    {
        [Fact]
        public void DirectionsRoutePassesThroughTheWaypoints()
        {
            var server = Server.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            try
            {
                Environment.SetEnvironmentVariable("GOOGLE_MAPS_HOST", server.Urls.First());
                var waypoints = new List<LatLng> { new LatLng(52.0907, 5.1214), new LatLng(52.3676, 4.9041), new LatLng(51.9244, 4.4777) };

                var route = GoogleMapsUtils.GetDirections("key", waypoints, GoogleMapsUtils.TravelMode.Walking).Result.Points;

                Assert.Equal(waypoints, route);
                Assert.Empty(GoogleMapsUtils.GetDirections("key", new List<LatLng>()).Result.Points);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GOOGLE_MAPS_HOST", null);
                server.StopAsync().Wait();
            }
        }
    }
}
