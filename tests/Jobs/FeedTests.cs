using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class FeedTests
    {
        /// <summary>Jan sees five pike (Snoek) captures; the newest capture in the feed, an eel, goes.</summary>
        [Fact]
        public void SpeciesFilterShowsOnlyThatSpecies()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = AppSession.WaitFor(device, "23/12/25 11:17");
                screen = device.Tap(AppSession.Number(screen, "IconFilter", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Filter op vissoort\"", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Kies een vissoort\"", before: true));
                screen = AppSession.WaitFor(device, "== FilterSpecieActivity ==");
                screen = device.Tap(AppSession.Number(screen, "\"Snoek\"", before: true));
                screen = AppSession.WaitFor(device, "== MainActivity ==");
                device.Tap(AppSession.Number(screen, "\"Filter toepassen\"", before: true));
                screen = AppSession.WaitFor(device, "RecyclerView rows=5");
                Assert.Contains("24/11/25 16:22", screen);
                Assert.Contains("23/03/24 08:26", screen);
                Assert.DoesNotContain("23/12/25 11:17", screen);
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }

        /// <summary>
        /// With "Alleen met foto" off, Anna's catch without a photo (2 September 2025) shows no picture in the row
        /// that showed one before, and a tap on its details' photo area opens nothing.
        /// </summary>
        [Fact]
        public void ACatchWithoutPhotoShowsNone()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = AppSession.WaitFor(device, "RecyclerView rows=30");
                screen = device.Tap(AppSession.Number(screen, "IconFilter", before: true));
                device.Tap(AppSession.Number(screen, "\"Alleen met foto\"", before: true));
                device.Tap(AppSession.Number(screen, "\"Filter toepassen\"", before: true));
                screen = AppSession.WaitFor(device, "\"02/09/25 14:56\"");
                var row = screen.Substring(screen.IndexOf("\"02/09/25 14:56\""));
                Assert.DoesNotContain("captureImagesCache", row.Substring(0, row.IndexOf("LinearLayout")));

                // Its details open; a tap on the empty photo area opens nothing.
                device.Tap(AppSession.Number(screen, "\"02/09/25 14:56\"", before: true) - 1);
                screen = AppSession.WaitFor(device, "== DetailActivity ==");
                screen = device.Tap(AppSession.Number(screen, "AppImageView"));
                Assert.Contains("== DetailActivity ==", screen);
                Assert.DoesNotContain("crash", screen);
                device.Back();
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }

        /// <summary>
        /// The first page holds 30 of the 32 captures with a photo Jan may see; the end of the list loads the rest.
        /// At the last page a loading row stays, and a tap on it does nothing; a pull to refresh starts a new list
        /// that pages again.
        /// </summary>
        [Fact]
        public void ScrollToTheEndAddsTheNextPage()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = AppSession.WaitFor(device, "RecyclerView rows=30");
                var list = AppSession.Number(screen, "RecyclerView rows=");
                device.Scroll(list);
                AppSession.WaitFor(device, "RecyclerView rows=32");
                device.Scroll(list);
                screen = AppSession.WaitFor(device, "RecyclerView rows=33");
                screen = device.Tap(AppSession.Number(screen, "CircleProgressView", before: true));
                Assert.DoesNotContain("crash", screen);
                device.Pull(list);
                AppSession.WaitFor(device, "RecyclerView rows=30");
                device.Scroll(list);
                AppSession.WaitFor(device, "RecyclerView rows=32");
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
