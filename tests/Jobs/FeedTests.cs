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

        /// <summary>The first page holds 30 of the 32 captures with a photo Jan may see; the end of the list loads the rest.</summary>
        [Fact]
        public void ScrollToTheEndAddsTheNextPage()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = AppSession.WaitFor(device, "RecyclerView rows=30");
                device.Scroll(AppSession.Number(screen, "RecyclerView rows="));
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
