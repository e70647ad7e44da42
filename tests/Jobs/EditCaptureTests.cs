/*
 * Edits one of the signed-in user's own catches, saves it, and checks the result both on the
 * detail screen and through the server's HTTP API, then deletes it. TZ is set with the cached zone
 * data cleared, so the chosen time can be checked as a fixed UTC instant. Location permission is
 * denied and the location mode is switched to check where the map opens. The time zone, location
 * mode and temporary photo file are all put back in finally, because they are process-wide.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using System.Text.Json.Nodes;
using Android.Provider;
using CyveTo.Core.BL.Images;
using Xunit;
using Zaldenia.Core.DL;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class EditCaptureTests
    {
        /// <summary>On a phone in Amsterdam (UTC+1 in December): a save keeps the time the user picked.</summary>
        [Fact]
        public void EditsSavesAndDeletesACatch()
        {
            // The seed photo is written to a temporary file for the device's picker; its bytes are
            // kept so they can be compared with what the server stores.
            var file = AppSession.SeedPhoto("photo3", out var photo);
            Environment.SetEnvironmentVariable("TZ", "Europe/Amsterdam");
            // ClearCachedData makes TimeZoneInfo.Local read TZ again; without it, a zone cached
            // earlier in the process would stay in use.
            TimeZoneInfo.ClearCachedData();

            var device = AppSession.SignIn();
            // A single signed-in HTTP client serves all the server checks below and is disposed
            // when the method ends.
            using var http = AppSession.Client();
            try
            {
                // Jan's newest catch (29) is the first of Mijn vangsten.
                var screen = device.Tap(AppSession.Number(AppSession.WaitFor(device, "IconMenu"), "IconMenu", before: true));
                device.Tap(AppSession.Number(screen, "\"Mijn vangsten\"", before: true));
                screen = AppSession.WaitFor(device, "captureImagesCache/29_");
                device.Tap(AppSession.Number(screen, "captureImagesCache/29_", before: true));
                screen = AppSession.WaitFor(device, "captureImagesCache/29.jpg");
                // The full picture is cached beside the grid's thumbnail, not in its place.
                var sizes = Cache.GetItems<CaptureImage>().Where(i => i.EntityId == "29").Select(i => i.Size).ToList();
                // The full-size entry and the 320 thumbnail of this catch must both be in the
                // cache at the same time.
                Assert.Contains(null, sizes);
                Assert.Contains(320, sizes);
                device.Tap(AppSession.Number(screen, "\"Bewerken\"", before: true));
                screen = AppSession.WaitFor(device, "\"Opslaan\"");

                // Without location permission, or with location services off, the map opens on the catch's own spot, which is kept.
                device.Deny();
                // For modes 3 and then 0, each pass opens the location picker, checks that it
                // opens on the catch's stored coordinates at zoom 16, and confirms, which leads
                // back to the edit screen.
                foreach (var locationMode in new[] { 3, 0 })
                {
                    Settings.Secure.Values[Settings.Secure.LocationMode] = locationMode;
                    screen = device.Tap(AppSession.Number(screen, "\"Locatie\"", before: true));
                    Assert.Contains("camera=52.2117,4.9442 zoom=16", screen);
                    device.Tap(AppSession.Number(screen, "\"Kies deze locatie\"", before: true));
                    screen = AppSession.WaitFor(device, "\"Opslaan\"");
                }

                device.Tap(AppSession.Number(screen, "AppImageView"));
                device.Pick(file);
                // The first button whose text starts with a quote is the date button; the next
                // number, date + 1, is tapped as the time button.
                var date = AppSession.Number(screen, "] Button \"");
                screen = device.Tap(date);
                device.Tap(AppSession.Number(screen, "TextView \"20\""));
                device.Tap(AppSession.Number(screen, "\"Kiezen\"", before: true));
                screen = device.Tap(date + 1);
                device.Tap(AppSession.Number(screen, "\"+\""));
                screen = device.Tap(AppSession.Number(screen, "\"Kiezen\"", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Vissoort\"", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Karper\"", before: true));
                // The length is typed with a decimal comma; the asserts below expect it shown and
                // saved as 12.5.
                device.Type(AppSession.Number(screen, "hint=\"Lengte\""), "12,5");
                device.Type(AppSession.Number(screen, "hint=\"Aas\""), "Spinner");
                device.Type(AppSession.Number(screen, "hint=\"Notitie\""), "Bij de brug");
                device.Tap(AppSession.Number(screen, "\"Beste vangst\"", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Delen met\"", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Iedereen\"", before: true));
                Assert.Contains("\"12.5\"", screen);

                // Going back with unsaved edits raises a question; answering it keeps the edit
                // screen open, so the save button can still be tapped.
                screen = device.Back();
                Assert.Contains("Terug?", screen);
                screen = device.Tap(AppSession.Number(screen, "\"Nee\"", before: true));
                device.Tap(AppSession.Number(screen, "\"Opslaan\"", before: true));
                screen = AppSession.WaitFor(device, "\"Karper\"");
                foreach (var text in new[] { "== DetailActivity ==", "\"12.5 cm\"", "\"Spinner\"", "\"Bij de brug\"", "\"20/12/25 " })
                {
                    Assert.Contains(text, screen);
                }

                var capture = JsonNode.Parse(http.GetStringAsync("capture/29").Result);
                Assert.Equal("Karper", (string)capture["CaughtSpecies"]["Name"]);
                Assert.Equal(12.5, (double)capture["Length"]);
                // The comparison is made after ToUniversalTime, so it does not depend on the
                // offset the server writes.
                Assert.Equal(new DateTime(2025, 12, 20, 12, 17, 0, DateTimeKind.Utc), ((DateTime)capture["CaughtOn"]).ToUniversalTime());
                Assert.Equal("Bij de brug", (string)capture["Notition"]);
                Assert.Equal(1, (int)capture["Share"]);
                Assert.Equal(52.2117, (double)capture["Location"]["Latitude"]);
                // The best-catch toggle tapped above must make this catch the profile's best
                // catch.
                Assert.Equal("29", (string)JsonNode.Parse(http.GetStringAsync("profile/1").Result)["BestFishCatch"]["Id"]);
                // When image/jpeg is requested, the body comes back as base64 text, which is
                // decoded and compared byte for byte with the picked photo.
                var picture = new HttpRequestMessage(HttpMethod.Get, "picture/" + capture["Pictures"][0]["Id"]) { Headers = { Accept = { new MediaTypeWithQualityHeaderValue("image/jpeg") } } };
                Assert.Equal(photo, Convert.FromBase64String(http.Send(picture).Content.ReadAsStringAsync().Result));

                screen = device.Tap(AppSession.Number(screen, "\"Bewerken\"", before: true));
                screen = device.Tap(AppSession.Number(screen, "IconDelete", before: true));
                // Cancelling the delete dialog must leave the edit screen open.
                screen = device.Tap(AppSession.Number(screen, "\"Annuleren\"", before: true));
                Assert.Contains("== EditActivity ==", screen);
                screen = device.Tap(AppSession.Number(screen, "IconDelete", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Verwijderen\"", before: true));
                // Checked right after the confirm tap, without waiting: the deleted catch must
                // already give 404.
                Assert.Equal(HttpStatusCode.NotFound, http.GetAsync("capture/29").Result.StatusCode);
                screen = AppSession.WaitFor(device, "\"9 vangsten\"");
                Assert.DoesNotContain("captureImagesCache/29_", screen);
            }
            finally
            {
                device.Quit();
                File.Delete(file);
                // Puts back mode 3, the value the loop above started with, and clears TZ so later
                // tests run in the host's own zone.
                Settings.Secure.Values[Settings.Secure.LocationMode] = 3;
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
