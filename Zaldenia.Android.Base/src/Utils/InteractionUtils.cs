using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Views;
using Android.Widget;
using Zaldenia.Core;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using SnackbarStyle = Zaldenia.Android.Base.UI.Snackbar.SnackbarStyle;
using Uri = Android.Net.Uri;

namespace Zaldenia.Android.Base.Utils
{
    /// <summary>
    /// Hands the interactions asked for by the shared code to other apps through intents.
    /// </summary>
    public static class InteractionUtils
    {
        /// <summary>
        /// Where the last camera request writes its photo; read back when the result carries no
        /// data.
        /// </summary>
        internal static string CameraOutputPath { get; private set; }

        public static void ShowSettings(Activity activity)
        {
            var intent = new Intent(Settings.ActionApplicationDetailsSettings, Uri.Parse("package:" + activity.PackageName));
            intent.AddFlags(ActivityFlags.NewTask);
            activity.StartActivity(intent);
        }

        public static void Call(Activity activity, string number)
        {
            activity.StartActivity(new Intent(Intent.ActionDial, Uri.Parse("tel:" + number)));
        }

        public static void Mail(Activity activity, string[] to, string subject, string body, string chooserTitle)
        {
            var intent = new Intent(Intent.ActionSendto, Uri.Parse("mailto:"));
            intent.PutExtra(Intent.ExtraEmail, to);
            intent.PutExtra(Intent.ExtraSubject, subject);
            intent.PutExtra(Intent.ExtraText, body);
            activity.StartActivity(Intent.CreateChooser(intent, chooserTitle));
        }

        /// <summary>
        /// Route to the address when one is given, otherwise to the coordinates.
        /// </summary>
        public static void Route(Activity activity, string address, double lat, double lng)
        {
            var destination = string.IsNullOrWhiteSpace(address)
                ? string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", lat, lng)
                : address;

            Website(activity, "https://www.google.com/maps/dir/?api=1&destination=" + Uri.Encode(destination));
        }

        /// <summary>
        /// Shows the bytes when given (written to a cache file first), otherwise the url.
        /// </summary>
        public static void Pdf(Activity activity, string title, string pdfUrl, byte[] pdfBytes)
        {
            var uri = pdfBytes != null ? Uri.Parse("file://" + WriteCacheFile((title ?? "document") + ".pdf", pdfBytes)) : Uri.Parse(pdfUrl);

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/pdf");
            activity.StartActivity(Intent.CreateChooser(intent, title));
        }

        /// <summary>
        /// Sends the text to a printing app.
        /// </summary>
        public static void Print(Activity activity, string text)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, text);
            activity.StartActivity(Intent.CreateChooser(intent, "Print"));
        }

        public static void RateApp(Activity activity)
        {
            Website(activity, "market://details?id=" + activity.PackageName);
        }

        /// <summary>
        /// Shares text and url, and the image when given.
        /// </summary>
        public static void Share(Activity activity, string chooserTitle, string text, string url, byte[] image, string fileName)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, string.Join(" ", new[] { text, url }.Where(s => !string.IsNullOrWhiteSpace(s))));

            if (image != null)
            {
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraStream, Uri.Parse("file://" + WriteCacheFile(fileName, image)));
            }

            activity.StartActivity(Intent.CreateChooser(intent, chooserTitle));
        }

        public static void Website(Activity activity, string url)
        {
            activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse(url)));
        }

        /// <summary>
        /// Shows the message at the bottom of the activity. The command becomes the action; a
        /// SnackbarStyle with CustomStyle set gives the colours and the bottom margin.
        /// </summary>
        public static void Snackbar(Activity activity, string message, SnackbarDuration duration, ZaldeniaCommand command, object customType)
        {
            var bar = global::Android.Support.Design.Widget.Snackbar.Make(activity.Window.DecorView, message,
                duration == SnackbarDuration.Long ? global::Android.Support.Design.Widget.Snackbar.LengthLong : global::Android.Support.Design.Widget.Snackbar.LengthShort);

            if (command != null)
            {
                bar.SetAction(command.Text, v => command.Execute());
            }

            if (customType is SnackbarStyle style && style.CustomStyle)
            {
                bar.SetActionTextColor(new Color(style.ActionTextColor));
                bar.View.SetBackgroundColor(Color.ParseColor(style.BackgroundColor));
                FirstText(bar.View)?.SetTextColor(new Color(style.TextColor));

                if (bar.View.LayoutParameters is ViewGroup.MarginLayoutParams margins)
                {
                    margins.BottomMargin = style.MarginBottom;
                }
            }

            bar.Show();
        }

        /// <summary>
        /// Starts the app with the package name, or opens its store page when it is not installed.
        /// </summary>
        public static void OpenApp(Activity activity, string packageName)
        {
            var intent = activity.PackageManager.GetLaunchIntentForPackage(packageName);

            if (intent == null)
            {
                Website(activity, "market://details?id=" + packageName);
                return;
            }

            activity.StartActivity(intent);
        }

        /// <summary>
        /// True when the phone has a fingerprint sensor with a fingerprint enrolled.
        /// </summary>
        public static void Biometrics(Activity activity, GetAvailableBioMetricsEventArgs args)
        {
            var fingerprint = FingerprintManagerCompat.From(activity);
            args.Callback?.Invoke(fingerprint.IsHardwareDetected && fingerprint.HasEnrolledFingerprints);
        }

        /// <summary>
        /// Listens on the fingerprint sensor; the callback gets true for a recognised finger, false
        /// when the sensor gives up (or the phone has none).
        /// </summary>
        public static void AuthWithFingerprint(Activity activity, AuthenticateWithBiometricsEventArgs args)
        {
            var fingerprint = FingerprintManagerCompat.From(activity);
            if (!fingerprint.IsHardwareDetected || !fingerprint.HasEnrolledFingerprints)
            {
                args.Callback?.Invoke(false);
                return;
            }

            fingerprint.Authenticate(null, 0, new CancellationSignal(), new FingerprintCallback(args.Callback), null);
        }

        private class FingerprintCallback : FingerprintManagerCompat.AuthenticationCallback
        {
            private readonly System.Action<bool> _callback;

            public FingerprintCallback(System.Action<bool> callback)
            {
                _callback = callback;
            }

            public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
            {
                _callback?.Invoke(true);
            }

            public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
            {
                _callback?.Invoke(false);
            }
        }

        public static bool HasCameraPermission(Activity activity)
        {
            return ContextCompat.CheckSelfPermission(activity, global::Android.Manifest.Permission.Camera) == Permission.Granted;
        }

        public static bool HasWriteStoragePermission(Activity activity)
        {
            return ContextCompat.CheckSelfPermission(activity, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted;
        }

        /// <summary>
        /// Takes a photo with the camera app; the result comes back under IMAGEPICKER.
        /// </summary>
        public static void Camera(Activity activity, bool useFrontCamera)
        {
            activity.StartActivityForResult(CameraIntent(useFrontCamera), Constants.IMAGEPICKER);
        }

        /// <summary>
        /// Picks an image from the library; the result comes back under IMAGEPICKER.
        /// </summary>
        public static void Library(Activity activity, string title, string[] mimeTypes)
        {
            activity.StartActivityForResult(LibraryIntent(mimeTypes), Constants.IMAGEPICKER);
        }

        /// <summary>
        /// One chooser offering the allowed sources; the result comes back under IMAGEPICKER.
        /// </summary>
        public static void ImagePicker(Activity activity, bool camera, bool library, string title, string[] mimeTypes)
        {
            if (!library)
            {
                Camera(activity, false);
                return;
            }

            var chooser = Intent.CreateChooser(LibraryIntent(mimeTypes), title);

            if (camera)
            {
                chooser.PutExtra(Intent.ExtraInitialIntents, new IParcelable[] { CameraIntent(false) });
            }

            activity.StartActivityForResult(chooser, Constants.IMAGEPICKER);
        }

        private static Intent CameraIntent(bool useFrontCamera)
        {
            CameraOutputPath = Path.Combine(Path.GetTempPath(), $"camera_{System.DateTime.Now:yyyyMMddHHmmss}.jpg");

            var intent = new Intent(MediaStore.ActionImageCapture);
            intent.PutExtra(MediaStore.ExtraOutput, Uri.Parse("file://" + CameraOutputPath));

            if (useFrontCamera)
            {
                intent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
            }

            return intent;
        }

        private static Intent LibraryIntent(string[] mimeTypes)
        {
            var intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");

            if (mimeTypes != null && mimeTypes.Length > 0)
            {
                intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
            }

            return intent;
        }

        private static string WriteCacheFile(string fileName, byte[] bytes)
        {
            var path = Path.Combine(Path.GetTempPath(), fileName);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static TextView FirstText(View view)
        {
            if (view is TextView text && !(view is Button))
            {
                return text;
            }

            var group = view as ViewGroup;

            return Enumerable.Range(0, group?.ChildCount ?? 0).Select(i => FirstText(group.GetChildAt(i))).FirstOrDefault(t => t != null);
        }
    }
}
