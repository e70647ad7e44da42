/*
 * Property bags that Newtonsoft.Json fills from the nearestRoads JSON in GetNearestRoads by
 * matching the camelCase keys; only each snapped point's latitude and longitude are read.
 */
using System.Collections.Generic;

namespace Zaldenia.Android.GoogleMaps.Data
{
    public class SnapResult
    {
        public class Location
        {
            public double latitude { get; set; }
            public double longitude { get; set; }
        }

        public class SnappedPoint
        {
            public Location location { get; set; }
            public int originalIndex { get; set; }
            public string placeId { get; set; }
        }

        public class RootObject
        {
            public List<SnappedPoint> snappedPoints { get; set; }
        }
    }
}
