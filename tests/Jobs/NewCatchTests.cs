/*
 * Logs a new catch through the UI from start to finish, then checks what the backend stored over
 * its HTTP API. A seeded photo is picked, the map is driven with GPS fixes and a tapped spot, a
 * species is chosen, and the detail screen is awaited. The session and the photo file are cleaned
 * up in finally. Afterwards the catch list is fetched as JSON, the new entry is found by species
 * and latitude, and its first picture is downloaded and compared with the seeded bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json.Nodes;
using CyveTo.Droid.Screens.Captures;
using Xunit;
using Zaldenia.Android.GoogleMaps.Views;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class NewCatchTests
    {
        [Fact]
        public void LogsACatchWithPhotoAndSpot()
        {
            var file = AppSession.SeedPhoto("photo1", out var photo);

            var device = AppSession.SignIn();
            try
            {
                // The phone knows its position before the map opens: the map starts there.
                device.Gps(52.09, 5.12);
                var screen = AppSession.WaitFor(device, "\"Vangst toevoegen\"");
                screen = device.Tap(AppSession.Number(screen, "\"Vangst toevoegen\"", before: true));
                device.Tap(AppSession.Number(screen, "\"Foto kiezen\"", before: true));
                device.Pick(file);
                // The camera text shows that the map is centred on the fix sent before it opened,
                // at zoom 16.
                screen = AppSession.WaitFor(device, "camera=52.09,5.12 zoom=16");
                // Every later fix of the phone reaches the map's listeners too.
                var map = (MapView)typeof(LocationActivity).GetField("_map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Android.Runtime.Host.Top);
                var fixes = 0;
                map.OnLocationChanged += (sender, fix) => fixes++;
                device.Gps(52.1, 5.13);
                device.Gps(52.11, 5.14);
                // The assertion follows the two Gps calls with no wait, so each fix must reach the
                // listener before Gps returns.
                Assert.Equal(2, fixes);
                // These coordinates are the ones later used to find the catch on the server by
                // latitude and longitude.
                screen = device.Map(AppSession.Number(screen, "camera="), 52.37, 4.89);
                device.Tap(AppSession.Number(screen, "\"Kies deze locatie\"", before: true));
                screen = AppSession.WaitFor(device, "\"Snoek\"");
                device.Tap(AppSession.Number(screen, "\"Snoek\"", before: true));
                screen = AppSession.WaitFor(device, "Beoordeel de app");
                Assert.Contains("== DetailActivity ==", screen);
                Assert.Contains("captureImagesCache/", screen);
            }
            finally
            {
                device.Quit();
                File.Delete(file);
            }

            using var http = AppSession.Client();
            var captures = JsonNode.Parse(http.GetStringAsync("profile/1/fishcatches").Result)["List"].AsArray();
            // The null-conditional reads skip entries that lack a species or location. Single
            // fails the test if no stored catch matches, or if more than one does.
            var capture = captures.Single(c => (string)c["CaughtSpecies"]?["Name"] == "Snoek" && (double?)c["Location"]?["Latitude"] == 52.37);
            Assert.Equal(4.89, (double)capture["Location"]["Longitude"]);

            // Asking for image/jpeg returns the picture as base64 text, which is decoded before
            // comparing it with the seeded bytes.
            var picture = new HttpRequestMessage(HttpMethod.Get, "picture/" + capture["Pictures"][0]["Id"]) { Headers = { Accept = { new MediaTypeWithQualityHeaderValue("image/jpeg") } } };
            Assert.Equal(photo, Convert.FromBase64String(http.Send(picture).Content.ReadAsStringAsync().Result));
        }
    }
}
