/*
 * Static helpers that call the Roads and Directions web services over HTTP and turn their JSON
 * into map coordinates. GetNearestRoads sends the points joined as "lat,lng|lat,lng" and returns
 * the snapped positions. GetDirections sends the first and last points as origin and destination,
 * plus every point as a waypoint, then decodes each route's overview polyline through
 * DecodePolylinePoints into a PolylineOptions. Both requests go to a default host unless the
 * GOOGLE_MAPS_HOST environment variable supplies another. A non-success status gives an empty
 * result rather than an exception. Each call creates and disposes its own HttpClient.
 */
using Android.Gms.Maps.Model;
using Zaldenia.Android.GoogleMaps.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zaldenia.Android.GoogleMaps.Utils
{
    public static class GoogleMapsUtils
    {
        /// <summary>
        /// The member name, lowercased, becomes the mode query value, for example Bicycling gives
        /// "bicycling".
        /// </summary>
        public enum TravelMode
        {
            Walking,
            Driving,
            Bicycling,
            Transit
        }

        /// <summary>
        /// Expects a non-null list; an empty list sends no request and returns an empty list.
        /// </summary>
        public static async Task<List<LatLng>> GetNearestRoads(string key, List<LatLng> waypoints)
        {
            //add waypoints
            string joinedWaypoints = "";
            int count = 0;
            if (waypoints.Count > 0)
            {
                foreach (LatLng position in waypoints)
                {
                    // InvariantCulture keeps '.' as the decimal separator; under a culture that
                    // uses a comma, 52.5 would print as "52,5" and break the "lat,lng" pair.
                    string latitude = position.Latitude.ToString(CultureInfo.InvariantCulture);
                    string longitude = position.Longitude.ToString(CultureInfo.InvariantCulture);
                    string delimiter = "";
                    // The bar goes only between points, so three points give "a,b|c,d|e,f" with no
                    // trailing bar.
                    if (count < waypoints.Count - 1)
                    {
                        delimiter = "|";
                    }
                    string point = latitude + "," + longitude + delimiter;
                    joinedWaypoints += point;
                    count++;
                }
            }

            //calling request api
            List<LatLng> resultLocations = new List<LatLng>();
            if (!string.IsNullOrEmpty(joinedWaypoints))
            {
                string url = (Environment.GetEnvironmentVariable("GOOGLE_MAPS_HOST")?.TrimEnd('/') ?? "https://roads.googleapis.com") + "/v1/nearestRoads?points=" + joinedWaypoints + "&key=" + key;

                using var httpClient = new HttpClient();
                using var response = await httpClient.GetAsync(url);
                Console.WriteLine(response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var snapObject = JsonConvert.DeserializeObject<SnapResult.RootObject>(content);
                    // A response with no snappedPoints array, or an empty one, leaves the result
                    // list empty.
                    if (snapObject.snappedPoints != null && snapObject.snappedPoints.Count > 0)
                    {
                        foreach (SnapResult.SnappedPoint snappedPoint in snapObject.snappedPoints)
                        {
                            resultLocations.Add(new LatLng(snappedPoint.location.latitude, snappedPoint.location.longitude));
                        }
                    }

                }

            }

            // Empty when the input was empty, the status was not a success, or nothing was
            // snapped.
            return resultLocations;
        }

        /// <summary>
        /// Returns an empty PolylineOptions when waypoints is empty or the response status is not a
        /// success. With a single waypoint, origin and destination are the same point.
        /// </summary>
        public static async Task<PolylineOptions> GetDirections(string key, List<LatLng> waypoints, TravelMode mode = TravelMode.Driving)
        {
            PolylineOptions polyLineOptions = new PolylineOptions();

            // Driving becomes "driving"; the enum names contain only ASCII letters, so lowercasing
            // gives the same result in any culture.
            string strMode = mode.ToString().ToLower();

            //add waypoints
            if (waypoints.Count > 0)
            {
                string originLatitude = waypoints[0].Latitude.ToString(CultureInfo.InvariantCulture);
                string originLongitude = waypoints[0].Longitude.ToString(CultureInfo.InvariantCulture);
                string destinationLatitude = waypoints[waypoints.Count - 1].Latitude.ToString(CultureInfo.InvariantCulture);
                string destinationLongitude = waypoints[waypoints.Count - 1].Longitude.ToString(CultureInfo.InvariantCulture);

                string joinedWaypoints = "";
                int count = 0;
                foreach (LatLng position in waypoints)
                {
                    string latitude = position.Latitude.ToString(CultureInfo.InvariantCulture);
                    string longitude = position.Longitude.ToString(CultureInfo.InvariantCulture);
                    string delimiter = "";
                    if (count < waypoints.Count - 1)
                    {
                        delimiter = "|";
                    }
                    string point = latitude + "," + longitude + delimiter;
                    joinedWaypoints += point;
                    count++;
                }

                // The waypoints value starts with "optimize:true," and then lists every point, the
                // origin and destination included, separated by bars.
                string url = (Environment.GetEnvironmentVariable("GOOGLE_MAPS_HOST")?.TrimEnd('/') ?? "https://maps.googleapis.com") + "/maps/api/directions/json?origin=" + originLatitude + "," + originLongitude + "&destination=" + destinationLatitude + "," + destinationLongitude + "&waypoints=optimize:true," + joinedWaypoints + "&sensor=false&units=metric&mode=" + strMode + "&key=" + key;
                using var httpClient = new HttpClient();
                using var response = await httpClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var direction = JsonConvert.DeserializeObject<DirectionResult.RootObject>(content);
                    // Points from all returned routes are added one after another to the same
                    // PolylineOptions, so several routes would be drawn as one connected line.
                    foreach (var route in direction.routes)
                    {
                        foreach (LatLng latLng in DecodePolylinePoints(route.overview_polyline.points))
                        {
                            polyLineOptions.Add(latLng);
                        }
                    }
                }

            }

            return polyLineOptions;
        }

        /// <summary>
        /// Decodes an encoded polyline. Each character minus 63 gives a 6-bit chunk: the low 5 bits
        /// carry data, least significant chunk first, and bit 32 means another chunk follows. Each
        /// decoded value is a delta from the previous coordinate, with the sign folded into the low
        /// bit, and the running totals are in units of 1e-5 degrees. Returns null for a null or
        /// empty string.
        /// </summary>
        private static List<LatLng> DecodePolylinePoints(string encodedPoints)
        {
            if (encodedPoints == null || encodedPoints == "")
                return null;
            List<LatLng> poly = new List<LatLng>();
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0, currentLng = 0;
            int next5bits; int shifter; int chunk;

            try
            {
                while (index < polylinechars.Length)
                {
                    // calculate next latitude
                    shifter = 0; next5bits = 0;
                    do
                    {
                        // 'A' (65) gives chunk 2, which has no continuation bit and ends the value
                        // at 2; '?' (63) gives chunk 0, which is a delta of zero.
                        chunk = polylinechars[index++] - 63;
                        next5bits |= (chunk & 31) << shifter;
                        shifter += 5;
                    } while (chunk >= 32 && index < polylinechars.Length);

                    // If the latitude used up the last character, no longitude can follow, so the
                    // loop stops without adding a half-formed point.
                    if (index >= polylinechars.Length)
                        break;

                    // Undoes the sign folding: an even value v becomes v/2, for example 4 becomes
                    // +2, and an odd value becomes ~(v>>1), for example 3 becomes -2 and 1 becomes
                    // -1.
                    currentLat += (next5bits & 1) == 1 ? ~(next5bits >> 1) : (next5bits >> 1);

                    //calculate next longitude
                    shifter = 0; next5bits = 0;
                    do
                    {
                        chunk = polylinechars[index++] - 63;
                        next5bits |= (chunk & 31) << shifter;
                        shifter += 5;
                    } while (chunk >= 32 && index < polylinechars.Length);

                    // Stops only when the input ended while a chunk still flagged continuation; a
                    // longitude that ends exactly on the last character is kept.
                    if (index >= polylinechars.Length && chunk >= 32)
                        break;

                    currentLng += (next5bits & 1) == 1 ? ~(next5bits >> 1) : (next5bits >> 1);
                    // Converts the running totals to degrees, so currentLat 3850000 becomes 38.5.
                    LatLng point = new LatLng(Convert.ToDouble(currentLat) / 100000d, Convert.ToDouble(currentLng) / 100000d);
                    poly.Add(point);
                }
            }
            catch (Exception)
            {
            }
            // Any exception thrown while decoding is swallowed, so the caller receives the points
            // decoded before it.
            return poly;
        }

    }
}
