/*
 * Tests the signed-in user's mates screens: following someone found by a name search, and removing
 * a followed user. OpenMates opens the menu entry and waits for a known mate. Friends reads the
 * server's friendship list for one relation value, so each UI step is checked against the server.
 * Both tests sign out at the end.
 */
using System.Linq;
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class MatesTests
    {
        static string OpenMates(Stubs.Device device)
        {
            var screen = device.Tap(AppSession.Number(AppSession.WaitFor(device, "IconMenu"), "IconMenu", before: true));
            device.Tap(AppSession.Number(screen, "\"Maten\"", before: true));
            return AppSession.WaitFor(device, "\"Piet Bos\"");
        }

        /// <summary>
        /// Returns the receivers' first names for one relation value, in the order the server lists
        /// them.
        /// </summary>
        static string[] Friends(int relation) => AppSession.Get("friendship")["List"].AsArray()
            .Where(f => (int)f["Relation"] == relation).Select(f => (string)f["Receiver"]["FirstName"]).ToArray();

        [Fact]
        public void FollowsAUserFromAddMates()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = OpenMates(device);
                screen = device.Tap(AppSession.Number(screen, "\"Maten toevoegen\"", before: true));
                screen = AppSession.WaitFor(device, "== AddFriendActivity ==");
                // A search that matches nobody must show the empty-result message before the real
                // search runs.
                device.Type(AppSession.Number(screen, "hint=\"Zoek op naam\""), "zzz");
                AppSession.WaitFor(device, "Geen vissers gevonden");
                device.Type(AppSession.Number(screen, "hint=\"Zoek op naam\""), "Smi");
                screen = AppSession.WaitFor(device, "IconAdd");
                screen = device.Tap(AppSession.Number(screen, "IconAdd", before: true));
                Assert.Contains("\"Anna Smit\"", screen);
                Assert.DoesNotContain("IconAdd", screen);
                // After the add tap, the server must list exactly one receiver under relation 1.
                Assert.Equal(new[] { "Anna" }, Friends(1));
                device.Back();
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }

        [Fact]
        public void RemovesAMate()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = OpenMates(device);
                // Type returns the filtered screen, and the remove icon above the match in that
                // screen is tapped.
                screen = device.Type(AppSession.Number(screen, "hint=\"Zoek op naam\""), "Bos");
                device.Tap(AppSession.Number(screen, "IconRemove", before: true));
                screen = AppSession.WaitFor(device, "Je volgt deze visser niet meer");
                Assert.DoesNotContain("Piet Bos", screen);
                // No friendship with relation 2 may remain after the removal.
                Assert.Empty(Friends(2));
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
