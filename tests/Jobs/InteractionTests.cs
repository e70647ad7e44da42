/*
 * Checks that the interaction controller's call, mail and share helpers hand the expected intents
 * to the device. The helpers run on the Android host through Post, between two screen reads. Any
 * chooser intent in the recorded list is replaced by the intent it carries, so each action can be
 * matched exactly once.
 */
using System.Linq;
using Android.Content;
using Zaldenia.Core.Controllers;
using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class InteractionTests
    {
        [Fact]
        public void CallMailAndShareArriveAsIntents()
        {
            var device = AppSession.Start();
            try
            {
                device.Screen();
                Android.Runtime.Host.Post(() =>
                {
                    InteractionController.Call(this, "+31201234567");
                    InteractionController.Mail(this, "piet@example.com", "Vangst", "Mooie snoek");
                    InteractionController.Share(this, "Kijk eens", "https://example.com/c/1");
                });
                // The screen is read again so the intents from the posted calls are recorded
                // before they are checked.
                device.Screen();

                var intents = device.Intents.Select(i => i.Action == Intent.ActionChooser ? (Intent)i.GetParcelableExtra(Intent.ExtraIntent) : i).ToList();
                var call = Assert.Single(intents, i => i.Action == Intent.ActionDial);
                Assert.Equal("tel:+31201234567", call.Data.ToString());
                var mail = Assert.Single(intents, i => i.Action == Intent.ActionSendto);
                Assert.Equal(new[] { "piet@example.com" }, mail.GetStringArrayExtra(Intent.ExtraEmail));
                Assert.Equal("Vangst", mail.GetStringExtra(Intent.ExtraSubject));
                Assert.Equal("Mooie snoek", mail.GetStringExtra(Intent.ExtraText));
                var share = Assert.Single(intents, i => i.Action == Intent.ActionSend);
                Assert.Equal("Kijk eens https://example.com/c/1", share.GetStringExtra(Intent.ExtraText));
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
