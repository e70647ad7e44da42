/*
 * Drives the signed-in app through its side menu: opening the news list, following a news item out
 * of the app, returning to the gallery, and logging out. Each screen is handled as a text dump: a
 * dump is passed to AppSession.Number to find a tap target, and WaitFor blocks until a given text
 * appears. Each device session is quit in a finally block, so a failed assertion still ends it.
 * The logout test then starts a second session on the same data folder to check that the sign-out
 * outlasts a restart.
 */
using System.Linq;
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class MenuTests
    {
        /// <summary>Back on the gallery, every row shows its avatar and photo again, round after round (the pictures come from the cache then); only Anna's two catches, whose owner has no avatar, keep the placeholder.</summary>
        [Fact]
        public void MenuOpensNewsAndBackGoesToGallery()
        {
            var device = AppSession.SignIn();
            try
            {
                // Three round trips check that the gallery rebuilds all 30 rows on every return,
                // not only on the first.
                for (var round = 0; round < 3; round++)
                {
                    // Waiting for the 30-row gallery first means the menu is only tapped once the
                    // list has loaded.
                    var screen = device.Tap(AppSession.Number(AppSession.WaitFor(device, "RecyclerView rows=30"), "IconMenu", before: true));
                    device.Tap(AppSession.Number(screen, "\"Nieuws\"", before: true));
                    screen = AppSession.WaitFor(device, "Snoekseizoen weer geopend");
                    Assert.Contains("TextView \"Nieuws\"", screen);

                    device.Tap(AppSession.Number(screen, "Snoekseizoen weer geopend", before: true));
                    // Tapping the item leaves the app, so the check is on the data of the last
                    // recorded intent rather than on a screen dump.
                    Assert.Equal("https://www.angling-federation.example/news/1", device.Intents.Last().Data.ToString());

                    // Back already returns the gallery title, but the rows are awaited separately
                    // on the next line.
                    Assert.Contains("TextView \"Galerij\"", device.Back());
                    screen = AppSession.WaitFor(device, "RecyclerView rows=30");
                    // Splitting on a token gives one more piece than it has occurrences, so Length
                    // - 1 is the count; two placeholders give three pieces, hence 2.
                    Assert.Equal(2, screen.Split("avatar_placeholder").Length - 1);
                    Assert.Equal(30, screen.Split("captureImagesCache/").Length - 1);
                }
            }
            finally
            {
                device.Quit();
            }
        }

        [Fact]
        public void LogoutAsksThenShowsSignInAlsoOnTheNextStart()
        {
            var device = AppSession.SignIn();
            // The data folder is read while the session is alive so that the restart below reuses
            // the same stored state.
            var folder = Stubs.Phone.DataFolder;
            try
            {
                var screen = device.Tap(AppSession.Number(device.Screen(), "IconMenu", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Uitloggen\"", before: true));
                // Cancelling first must close the dialog and leave MainActivity in front, so
                // cancel does not sign out.
                screen = device.Tap(AppSession.Number(Dialog(screen), "\"Annuleren\"", before: true));
                Assert.DoesNotContain("== dialog", screen);
                Assert.StartsWith("== MainActivity ==", screen.Trim());

                // The logout entry is tapped again from the dump returned after cancelling,
                // without reopening the menu.
                screen = device.Tap(AppSession.Number(screen, "\"Uitloggen\"", before: true));
                // The dump holds "Uitloggen" both as a menu entry and as a dialog button; cutting
                // at the dialog marker makes the match the confirm button.
                device.Tap(AppSession.Number(Dialog(screen), "\"Uitloggen\"", before: true));
                AppSession.WaitFor(device, "== LoginActivity ==");
            }
            finally
            {
                device.Quit();
            }

            // A fresh start on the saved folder must land on sign-in with no MainActivity, so
            // logging out is kept across restarts.
            device = AppSession.Start(folder);
            try
            {
                Assert.DoesNotContain("MainActivity", AppSession.WaitFor(device, "== LoginActivity =="));
            }
            finally
            {
                device.Quit();
            }
        }

        /// <summary>
        /// Cuts the dump at the first "== dialog" marker; with no dialog in the dump, IndexOf
        /// returns -1 and Substring throws.
        /// </summary>
        static string Dialog(string screen) => screen.Substring(screen.IndexOf("== dialog"));
    }
}
