// Example: a caller of Zaldenia.Core's InteractionController; starts the app on the device, raises each interaction and prints what the phone did with it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Runtime;
using Stubs;
using Zaldenia.Core.Controllers;

namespace InteractionsExample
{
    public static class Program
    {
        // A 1x1 PNG.
        private static readonly byte[] Image = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
        /// <summary>
        /// Answer stores a biometric callback's result in _answer, which Raise clears before each
        /// interaction and prints when no intent was sent.
        /// </summary>
        private static readonly Action<bool> Answer = ok => _answer = ok;
        private static Device _device;
        private static bool? _answer;

        public static void Main()
        {
            // The app's BaseApplication hands each interaction to the phone from the app's front screen.
            _device = Device.Start(null);
            // The screen is shown once before the first Raise, and Raise shows it again after each
            // posted interaction.
            _device.Screen();

            Raise("call", () => InteractionController.Call(null, "0201234567"));
            Raise("mail", () => InteractionController.Mail(null, "jan@example.com", "Catch of the day", "A pike of 92 cm"));
            Raise("route to an address", () => InteractionController.OpenMap(null, 52.2117, 4.9442, "Herenweg 1", "3645 DL", "Vinkeveen"));
            Raise("route to a position", () => InteractionController.OpenMap(null, 52.2117, 4.9442));
            Raise("pdf from a url", () => InteractionController.OpenPdf(null, "Rules", "https://www.example.com/rules.pdf"));
            Raise("pdf from bytes", () => InteractionController.OpenPdf(null, "Rules", null, Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n")));
            Raise("print", () => InteractionController.Print(null, "Pike, 92 cm, Vinkeveense Plassen"));
            Raise("share", () => InteractionController.Share(null, "My pike", "https://www.example.com/catch/1", Image));

            // The same OpenApp call is raised before and after the package joins
            // Phone.InstalledPackages, so the two lines show the not-installed and the installed
            // outcome.
            Raise("open an app not installed", () => InteractionController.OpenApp(null, "com.example.tides"));
            Phone.InstalledPackages.Add("com.example.tides");
            Raise("open an installed app", () => InteractionController.OpenApp(null, "com.example.tides"));

            // Both biometric calls first run with no finger enrolled and then again with finger 1;
            // they report through Answer, not through an intent.
            Raise("biometrics without a sensor", () => InteractionController.GetAvailableBiometrics(null, Answer));
            Raise("fingerprint sign-in without a sensor", () => InteractionController.AuthenticateWithBiometrics(null, "Sign in", Answer));
            Phone.EnrolledFingers = new HashSet<int> { 1 };
            Raise("biometrics with finger 1 enrolled", () => InteractionController.GetAvailableBiometrics(null, Answer));
            Raise("fingerprint sign-in", () => InteractionController.AuthenticateWithBiometrics(null, "Sign in", Answer));
            // These touch the sensor after the sign-in was raised; only finger 1 is in
            // EnrolledFingers, and each line shows just the answer given since its own Raise
            // cleared _answer.
            Raise("  touch with finger 2", () => Phone.TouchSensor(2));
            Raise("  touch with finger 1", () => Phone.TouchSensor(1));
            _device.Quit();
        }

        /// <summary>
        /// Raises the interaction on the app's UI thread and prints the intent the app sent, or the callback's answer.
        /// </summary>
        private static void Raise(string what, Action raise)
        {
            // Intents already sent are skipped by count, so with 2 seen before, the third intent
            // is the one printed; if an interaction sends several, only its first is shown.
            var seen = _device.Intents.Count;
            _answer = null;
            Host.Post(raise);
            // The intent list and _answer are read only after this Screen call returns.
            _device.Screen();
            var intent = _device.Intents.Skip(seen).FirstOrDefault();
            // An intent is printed ahead of an answer, and "no answer" is printed when there is
            // neither.
            Console.WriteLine(what + ": " + (intent != null ? intent.ToString() : _answer != null ? "answer " + _answer : "no answer"));
        }
    }
}
