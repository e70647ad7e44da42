/*
 * Plain property bags that Newtonsoft.Json fills from the directions JSON in GetDirections,
 * matching each snake_case property name to the JSON key with the same name. RootObject is the
 * entry type: routes hold legs, and legs hold steps. GetDirections reads only each route's
 * overview_polyline.points.
 */
using System.Collections.Generic;

namespace Zaldenia.Android.GoogleMaps.Data
{
    /// <summary>
    /// Serves only as a container for the nested types and has no members of its own.
    /// </summary>
    public class DirectionResult
    {
        public class GeocodedWaypoint
        {
            public string geocoder_status { get; set; }
            public string place_id { get; set; }
            public List<string> types { get; set; }
        }

        /// <summary>
        /// Northeast and Southwest are the two corners of a route's Bounds, each a latitude and
        /// longitude in decimal degrees.
        /// </summary>
        public class Northeast
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Southwest
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Bounds
        {
            public Northeast northeast { get; set; }
            public Southwest southwest { get; set; }
        }

        public class Distance
        {
            public string text { get; set; }
            /// <summary>
            /// value is the numeric amount as an int, while text is the display string as sent;
            /// they come from separate JSON fields and neither is derived from the other here.
            /// </summary>
            public int value { get; set; }
        }

        public class Duration
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        public class EndLocation
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class StartLocation
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        /// <summary>
        /// Distance2, Duration2, EndLocation2 and StartLocation2 have the same shape as their
        /// unnumbered twins, but Step uses these while Leg uses the unnumbered ones.
        /// </summary>
        public class Distance2
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        public class Duration2
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        public class EndLocation2
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Polyline
        {
            /// <summary>
            /// Holds the encoded polyline string for one step, left undecoded in this class.
            /// </summary>
            public string points { get; set; }
        }

        public class StartLocation2
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Step
        {
            public Distance2 distance { get; set; }
            public Duration2 duration { get; set; }
            public EndLocation2 end_location { get; set; }
            public string html_instructions { get; set; }
            public Polyline polyline { get; set; }
            public StartLocation2 start_location { get; set; }
            public string travel_mode { get; set; }
            /// <summary>
            /// A key absent from a step's JSON leaves the property at its default, which is null
            /// for strings such as maneuver.
            /// </summary>
            public string maneuver { get; set; }
        }

        public class Location
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class ViaWaypoint
        {
            public Location location { get; set; }
            public int step_index { get; set; }
            public int step_interpolation { get; set; }
        }

        public class Leg
        {
            public Distance distance { get; set; }
            public Duration duration { get; set; }
            public string end_address { get; set; }
            public EndLocation end_location { get; set; }
            public string start_address { get; set; }
            public StartLocation start_location { get; set; }
            public List<Step> steps { get; set; }
            /// <summary>
            /// Declared as List&lt;object&gt;, so Newtonsoft.Json keeps each element as an untyped
            /// JSON token rather than a model class.
            /// </summary>
            public List<object> traffic_speed_entry { get; set; }
            public List<ViaWaypoint> via_waypoint { get; set; }
        }

        public class OverviewPolyline
        {
            public string points { get; set; }
        }

        public class Route
        {
            public Bounds bounds { get; set; }
            public string copyrights { get; set; }
            public List<Leg> legs { get; set; }
            /// <summary>
            /// The encoded polyline for the whole route, which GetDirections passes to
            /// DecodePolylinePoints.
            /// </summary>
            public OverviewPolyline overview_polyline { get; set; }
            public string summary { get; set; }
            public List<object> warnings { get; set; }
            public List<object> waypoint_order { get; set; }
        }

        public class RootObject
        {
            public List<GeocodedWaypoint> geocoded_waypoints { get; set; }
            public List<Route> routes { get; set; }
            /// <summary>
            /// Kept as the raw string from the response; GetDirections does not inspect it and
            /// checks only the HTTP status code.
            /// </summary>
            public string status { get; set; }
        }
    }
}
