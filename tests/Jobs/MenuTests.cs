using System.Linq;
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class MenuTests
    {
        [Fact]
        public void MenuOpensNewsAndBackGoesToGallery()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = device.Tap(AppSession.Number(device.Screen(), "IconMenu", before: true));
                device.Tap(AppSession.Number(screen, "\"Nieuws\"", before: true));
                screen = AppSession.WaitFor(device, "Snoekseizoen weer geopend");
                Assert.Contains("TextView \"Nieuws\"", screen);

                device.Tap(AppSession.Number(screen, "Snoekseizoen weer geopend", before: true));
                Assert.Equal("https://www.angling-federation.example/news/1", device.Intents.Last().Data.ToString());

                Assert.Contains("TextView \"Galerij\"", device.Back());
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
            var folder = Stubs.Phone.DataFolder;
            try
            {
                var screen = device.Tap(AppSession.Number(device.Screen(), "IconMenu", before: true));
                screen = device.Tap(AppSession.Number(screen, "\"Uitloggen\"", before: true));
                screen = device.Tap(AppSession.Number(Dialog(screen), "\"Annuleren\"", before: true));
                Assert.DoesNotContain("== dialog", screen);
                Assert.StartsWith("== MainActivity ==", screen.Trim());

                screen = device.Tap(AppSession.Number(screen, "\"Uitloggen\"", before: true));
                device.Tap(AppSession.Number(Dialog(screen), "\"Uitloggen\"", before: true));
                AppSession.WaitFor(device, "== LoginActivity ==");
            }
            finally
            {
                device.Quit();
            }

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

        static string Dialog(string screen) => screen.Substring(screen.IndexOf("== dialog"));
    }
}
