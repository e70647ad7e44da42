/*
 * Drives the capture detail screen end to end for the signed-in default user. It opens another
 * user's newest catch from the feed, checks its fields, and opens the photo and the location map.
 * It then rates the catch four stars, posts two comments, and finally reads the server to check
 * that the rating and both comments were stored. Midway it points the app's host variable at a
 * throwaway server that answers 406 to everything, checks that the capture parser ends with null,
 * and then restores the host.
 */
using System;
using System.Linq;
using CyveTo.Core.SAL;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class CaptureDetailTests
    {
        [Fact]
        public void OpensACaptureRatesAndCommentsOnIt()
        {
            var device = AppSession.SignIn();
            try
            {
                // The feed row is numbered just above its name line; Piet's newest catch is his first row.
                var screen = AppSession.WaitFor(device, "\"Piet Bos\"");
                device.Tap(AppSession.Number(screen, "\"Piet Bos\"", before: true) - 1);
                screen = AppSession.WaitFor(device, "userImageCache/2_120.jpg");
                foreach (var text in new[] { "\"Baars\"", "\"34 cm\"", "\"Shad\"", "captureImagesCache/23.jpg", "\"Beoordelen\"" })
                {
                    Assert.Contains(text, screen);
                }

                screen = device.Tap(AppSession.Number(screen, "captureImagesCache/23.jpg", before: true));
                Assert.Contains("== ImageActivity ==", screen);
                screen = device.Back();
                screen = device.Tap(AppSession.Number(screen, "\"Loosdrechtse Plassen\"", before: true));
                // Exactly one marker line must be drawn, with the map camera on the catch's
                // coordinates.
                Assert.Single(screen.Split('\n'), l => l.Contains("marker "));
                Assert.Contains("camera=52.1936,5.0672", screen);
                screen = device.Back();

                screen = device.Tap(AppSession.Number(screen, "\"Beoordelen\"", before: true));
                device.Tap(4);
                device.Tap(AppSession.Number(screen, "\"Beoordeel\"", before: true));
                screen = AppSession.WaitFor(device, "RatingFull");
                // Splitting on the filled-star marker gives one more piece than there are stars,
                // so five pieces means four filled stars.
                Assert.Equal(4, screen.Split("RatingFull").Length - 1);

                // The first send comes before any text is typed; the final server check expects
                // exactly two reactions, so this empty send must store nothing.
                device.Tap(AppSession.Number(screen, "IconSend"));
                device.Type(AppSession.Number(screen, "hint=\"Schrijf een reactie\""), "Mooie baars!");
                device.Tap(AppSession.Number(screen, "IconSend"));
                screen = AppSession.WaitFor(device, "\"Mooie baars!\"");
                device.Type(AppSession.Number(screen, "hint=\"Schrijf een reactie\""), "Dikke vis");
                device.Tap(AppSession.Number(screen, "IconSend"));
                screen = AppSession.WaitFor(device, "\"Dikke vis\"");
                // The same comment field number is used for both comments; the order check shows
                // the newest comment is listed first.
                Assert.True(screen.IndexOf("\"Dikke vis\"") < screen.IndexOf("\"Mooie baars!\""), "the newest comment is on top");

                // A server that keeps refusing the fetch with 406 ends it after one more try.
                var refusing = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
                // The catch-all route gives 406 for whatever path the parser asks for.
                refusing.MapGet("{**path}", () => Results.StatusCode(406));
                refusing.StartAsync().Wait();
                Environment.SetEnvironmentVariable("CYVETO_HOST", refusing.Urls.First());
                try
                {
                    // WaitAsync limits the retries to ten seconds; a timeout would throw from
                    // Result instead of returning null.
                    Assert.Null(CaptureApiParser.Instance.Get("22").WaitAsync(TimeSpan.FromSeconds(10)).Result);
                }
                finally
                {
                    // Restored in finally, so the app reaches the seeded server again even when
                    // the assertion above fails.
                    Environment.SetEnvironmentVariable("CYVETO_HOST", AppSession.Url);
                    refusing.StopAsync().Wait();
                }
            }
            finally
            {
                device.Quit();
            }

            // Read after Quit through a new HTTP client signed in as the default user; the
            // reactions come newest first.
            var capture = AppSession.Get("capture/22");
            Assert.Equal(4, (double)capture["Rating"]);
            Assert.Equal(new[] { "Dikke vis", "Mooie baars!" }, capture["Reactions"].AsArray().Select(r => (string)r["Contents"]));
        }
    }
}
