/*
 * Edits the signed-in user's profile. Clearing the first name and saving must raise a
 * required-field dialog and leave the server's value unchanged. New names, hometown and the
 * automatic location-sharing toggle are then saved and read back from the server. The test signs
 * out at the end, so the next sign-in starts from the login screen.
 */
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class EditProfileTests
    {
        [Fact]
        public void SavesTheProfileAfterTheValidationDialog()
        {
            var device = AppSession.SignIn();
            try
            {
                var screen = device.Tap(AppSession.Number(AppSession.WaitFor(device, "IconMenu"), "IconMenu", before: true));
                device.Tap(AppSession.Number(screen, "\"Profiel bewerken\"", before: true));
                screen = AppSession.WaitFor(device, "\"Jan\" hint=\"Voornaam\"");
                // Field numbers come from the screen read before any editing, so they must stay
                // valid while text is typed.
                int Field(string hint) => AppSession.Number(screen, "hint=\"" + hint + "\"");
                var save = AppSession.Number(screen, "\"Opslaan\"", before: true);

                device.Type(Field("Voornaam"), "");
                device.Tap(save);
                var dialog = AppSession.WaitFor(device, "Voornaam is verplicht");
                // The close button is searched for only after the last dialog header, so a
                // matching text behind the dialog is not tapped.
                device.Tap(AppSession.Number(dialog.Substring(dialog.LastIndexOf("== dialog")), "\"Sluiten\"", before: true));
                Assert.Equal("Jan", (string)AppSession.Get("profile/1")["FirstName"]);

                device.Type(Field("Voornaam"), "Johan");
                device.Type(Field("Achternaam"), "Dam");
                device.Type(Field("Woonplaats"), "Gouda");
                device.Tap(AppSession.Number(screen, "Locatie automatisch delen", before: true));
                device.Tap(save);
                AppSession.WaitFor(device, "Je profiel is bijgewerkt");

                var profile = AppSession.Get("profile/1");
                Assert.Equal("Johan Dam Gouda", profile["FirstName"] + " " + profile["LastName"] + " " + profile["Hometown"]);
                // A single tap on the toggle leaves the setting false, which shows it was on
                // before.
                Assert.False((bool)profile["Settings"]["ShareLocationAutomatically"]);
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
