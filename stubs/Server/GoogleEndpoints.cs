// Stand-in for Google's Roads (nearestRoads) and Directions web services.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class GoogleEndpoints
    {
        public static void Map(WebApplication app)
        {
            // Every point is its own snapped point: the stand-in knows no roads.
            app.MapGet("v1/nearestRoads", (string points) =>
            {
                var snapped = Points(points).Select((p, i) => new { location = new { latitude = p.Lat, longitude = p.Lng }, originalIndex = i });
                // Snapped points carry no placeId in this stub, unlike the Roads service, which
                // gives one for each snapped point.
                return Results.Ok(new { snappedPoints = snapped.ToList() });
            });

            // One route, the straight line through origin, waypoints and destination.
            app.MapGet("maps/api/directions/json", (string origin, string destination, string waypoints) =>
            {
                var start = Points(origin);
                var end = Points(destination);
                if (start.Count != 1 || end.Count != 1)
                    return Results.Ok(new { routes = new object[0], status = "INVALID_REQUEST" });
                var via = waypoints ?? "";
                // The stub strips optimize:true and keeps the waypoints in the order given, unlike
                // the Directions service, which may reorder them and reports the chosen order as
                // waypoint_order.
                if (via.StartsWith("optimize:true"))
                    via = via.Substring("optimize:true".Length).TrimStart(',', '|');
                var all = start.Concat(Points(via)).Concat(end).ToList();
                var line = all.Where((p, i) => i == 0 || p != all[i - 1]).ToList();
                return Results.Ok(new
                {
                    routes = new[] { new { overview_polyline = new { points = Encode(line) }, summary = "", warnings = new object[0] } },
                    status = "OK",
                });
            });
        }

        /// <summary>
        /// "lat,lng|lat,lng..." in invariant culture; unreadable parts are skipped.
        /// </summary>
        private static List<(double Lat, double Lng)> Points(string text)
        {
            var result = new List<(double, double)>();
            foreach (var part in (text ?? "").Split('|'))
            {
                var ll = part.Split(',');
                if (ll.Length == 2 && double.TryParse(ll[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    && double.TryParse(ll[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                    result.Add((lat, lng));
            }
            return result;
        }

        /// <summary>
        /// Google's encoded polyline: 1e-5 degree deltas, zigzag sign, 5-bit chunks plus 63.
        /// </summary>
        private static string Encode(List<(double Lat, double Lng)> points)
        {
            var text = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            foreach (var p in points)
            {
                long lat = (long)System.Math.Round(p.Lat * 1e5), lng = (long)System.Math.Round(p.Lng * 1e5);
                EncodeValue(text, lat - lastLat);
                EncodeValue(text, lng - lastLng);
                lastLat = lat;
                lastLng = lng;
            }
            return text.ToString();
        }

        private static void EncodeValue(StringBuilder text, long value)
        {
            var v = value < 0 ? ~(value << 1) : value << 1;
            while (v >= 0x20)
            {
                text.Append((char)((0x20 | (v & 0x1f)) + 63));
                v >>= 5;
            }
            text.Append((char)(v + 63));
        }
    }
}
