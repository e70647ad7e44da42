/*
 * Registers a new account through the register screen, first passing through two rejected
 * submissions. State is reset and the app is started fresh. The register link is opened twice,
 * checking that Back returns to sign-in. The form is submitted three times against one button
 * index: with mismatched passwords, with an email that is refused, and then with valid input. The
 * test ends by checking the first name on the profile screen and signing out.
 */
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class RegisterTests
    {
        [Fact]
        public void RegisterSignsTheNewUserIn()
        {
            AppSession.Reset();
            var device = AppSession.Start();
            try
            {
                var screen = AppSession.WaitFor(device, "== LoginActivity ==");
                device.Tap(AppSession.Number(screen, "Registreer hier"));
                AppSession.WaitFor(device, "== RegisterActivity ==");

                // One tap opens one register screen: Back is on the sign-in screen again.
                screen = device.Back();
                Assert.DoesNotContain("RegisterActivity", screen);
                device.Tap(AppSession.Number(screen, "Registreer hier"));
                screen = AppSession.WaitFor(device, "== RegisterActivity ==");
                // Field captures the register dump taken just above, so every field index comes
                // from that one dump and must stay valid while the form is edited.
                int Field(string hint) => AppSession.Number(screen, "hint=\"" + hint + "\"");
                device.Type(Field("Voornaam"), "Klaas");
                device.Type(Field("Tussenvoegsel"), "van");
                device.Type(Field("Achternaam"), "Berg");
                device.Type(Field("E-mailadres"), "jan@example.com");
                device.Type(Field("VISpasnummer"), "0612");
                device.Type(Field("Wachtwoord"), "Brasem2024!");
                // The repeated password differs from the first, so the first submit must fail with
                // the mismatch message.
                device.Type(Field("Herhaal wachtwoord"), "Brasem2025!");
                var ticked = device.Tap(AppSession.Number(screen, "Ik ga akkoord", before: true));
                // The button is searched for only after the terms link in the dump taken after
                // ticking, and that one index is reused for all three submits.
                var register = AppSession.Number(ticked.Substring(ticked.IndexOf("Lees de voorwaarden")), "\"Registreren\"", before: true);

                device.Tap(register);
                AppSession.WaitFor(device, "De wachtwoorden komen niet overeen");
                // Each message is closed before the form is edited again.
                device.Tap(1);
                device.Type(Field("Herhaal wachtwoord"), "Brasem2024!");
                device.Tap(register);
                // With the first email the account is refused; changing only the email below lets
                // the third submit through.
                AppSession.WaitFor(device, "Je account kon niet worden aangemaakt");
                device.Tap(1);
                device.Type(Field("E-mailadres"), "klaas@example.com");
                device.Tap(register);
                AppSession.WaitFor(device, "Je account is aangemaakt");
                device.Tap(1);
                screen = AppSession.WaitFor(device, "== MainActivity ==");
                screen = device.Tap(AppSession.Number(screen, "IconMenu", before: true));
                device.Tap(AppSession.Number(screen, "\"Profiel bewerken\"", before: true));
                // The first name appearing in its field on the profile screen confirms that the
                // new account is the one signed in.
                AppSession.WaitFor(device, "\"Klaas\" hint=\"Voornaam\"");
                AppSession.SignOut(device);
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
