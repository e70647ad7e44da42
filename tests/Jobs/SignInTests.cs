/*
 * Covers signing in and what happens on the next start. The first test signs in, awaits the feed
 * and signs out. The second test keeps the data folder and restarts with no connection. It expects
 * the offline splash instead of sign-in, then restores the network and retries. Finally it opens
 * the news while offline.
 */
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class SignInTests
    {
        [Fact]
        public void SignInShowsTheFeed()
        {
            var device = AppSession.SignIn();
            try
            {
                AppSession.WaitFor(device, "Piet Bos");
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }

        [Fact]
        public void NextStartSkipsSignInAndOfflineSplashRetries()
        {
            var device = AppSession.SignIn();
            // The data folder is kept before quitting so that the restart reuses the stored
            // sign-in.
            var folder = Stubs.Phone.DataFolder;
            device.Quit();
            // The flag is set before Start so that the app launches offline; device.Network
            // toggles the connection after the app has started.
            Stubs.Phone.IsConnected = false;
            try
            {
                device = AppSession.Start(folder);
                var screen = AppSession.WaitFor(device, "Geen internetverbinding");
                // Even offline, the stored sign-in skips the login screen.
                Assert.DoesNotContain("LoginActivity", screen);
                device.Network(true);
                device.Tap(AppSession.Number(screen, "\"Opnieuw\"", before: true));
                screen = AppSession.WaitFor(device, "Piet Bos");

                // Without network the news can't be had: the message shows, and no item.
                device.Network(false);
                screen = device.Tap(AppSession.Number(screen, "IconMenu", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Nieuws\"", before: true));
                Assert.Contains("TextView \"Geen internetverbinding\"", screen);
                Assert.Contains("AppRecyclerView rows=0", screen);
                // The network comes back before SignOut, which runs with the connection on.
                device.Network(true);
                AppSession.SignOut(device);
            }
            finally
            {
                // Connectivity is restored even if the test fails, because this flag is shared
                // with the other tests in the collection.
                Stubs.Phone.IsConnected = true;
                device.Quit();
            }
        }
    }
}
