/*
 * Starts the app on the device stub with no data folder and checks that the sign-in screen shows
 * two text fields, for e-mail and password, and a button. The screen text is read again every 100
 * ms, up to 300 times (about thirty seconds), until the login header appears.
 */
using System.Linq;
using System.Threading;
using Xunit;

// The app, the Android host and the phone's data folder are process-wide: tests that set them must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Device
{
    [Collection("Android host")]
    public class StartTests
    {
        [Fact]
        public void StartShowsTheSignInScreen()
        {
            var device = Stubs.Device.Start(null);
            try
            {
                var screen = device.Screen();
                for (var i = 0; i < 300 && !screen.Contains("== LoginActivity =="); i++)
                {
                    Thread.Sleep(100);
                    screen = device.Screen();
                }

                Assert.Contains("== LoginActivity ==", screen);
                // Only the text after the last login header is checked, so fields from any earlier
                // copy of that header cannot push the field count past two.
                screen = screen.Substring(screen.LastIndexOf("== LoginActivity =="));
                var fields = screen.Split('\n').Where(l => l.Contains("] EditText")).ToList();
                Assert.Equal(2, fields.Count);
                Assert.Contains("hint=\"E-mailadres\"", fields[0]);
                Assert.Contains("hint=\"Wachtwoord\"", fields[1]);
                Assert.Contains("] AppButton", screen);
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
