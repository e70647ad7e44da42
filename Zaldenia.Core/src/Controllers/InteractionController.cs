using System;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Asks the platform, through OnInteractionRequest, for the things shared code cannot do
    /// itself: permissions, calls, mail, maps, media, PDF, printing, sharing, URLs, snackbars,
    /// other apps and biometrics.
    /// </summary>
    public static class InteractionController
    {
        public static event EventHandler<InteractionRequestEventArgs> OnInteractionRequest;

        public static void RequestPermission(object sender, RequestPermissionEventArgs args)
        {
            Raise(sender, args);
        }

        public static void Call(object sender, string number)
        {
            Raise(sender, new CallInteractionRequestEventArgs { Number = number });
        }

        public static void Mail(object sender, string to, string subject, string body)
        {
            Raise(sender, new MailInteractionRequestEventArgs { To = to, Subject = subject, Body = body });
        }

        public static void OpenMap(object sender, double lat, double lng, string street = null, string postalCode = null, string city = null)
        {
            Raise(sender, new MapInteractionRequestEventArgs { Lat = lat, Long = lng, Street = street, PostalCode = postalCode, City = city });
        }

        /// <summary>
        /// Lets the user take or choose an image of the allowed types. The picked image comes back
        /// through the screen that handles the request (ImageSelected on Android), which already
        /// knows onPicked's work, so onPicked is not called a second time here.
        /// </summary>
        public static void PickMedia(object sender, string title, string message, string[] mimeTypes, MediaPickType types, Action<MediaInteractionPickedEventArgs> onPicked)
        {
            Raise(sender, new MediaInteractionRequestEventArgs
            {
                Title = title,
                Message = message,
                MimeTypes = mimeTypes,
                AllowedTypes = types,
                IsAlertSheet = true
            });
        }

        public static void OpenPdf(object sender, string title, string pdfUrl, byte[] pdfBytes = null)
        {
            Raise(sender, new PdfInteractionRequestEventArgs { Title = title, PdfUrl = pdfUrl, PdfBytes = pdfBytes });
        }

        public static void Print(object sender, string text)
        {
            Raise(sender, new PrintInteractionRequestEventArgs { Text = text });
        }

        /// <summary>
        /// Opens the app's store page; inApp is not passed on, the platform always opens the store.
        /// </summary>
        public static void RateThisApp(object sender, bool inApp)
        {
            Raise(sender, new InteractionRequestEventArgs(InteractionType.RateApp));
        }

        public static void Share(object sender, string text, string url = null, byte[] image = null)
        {
            Raise(sender, new ShareInteractionRequestEventArgs { Text = text, Url = url, Image = image });
        }

        /// <summary>
        /// Opens the URL; inApp is not passed on, the platform always opens the browser.
        /// </summary>
        public static void OpenUrl(object sender, string url, bool inApp)
        {
            Raise(sender, new UrlInteractionRequestEventArgs { Url = url });
        }

        public static void Snackbar(object sender, string message, ZaldeniaCommand command = null, SnackbarDuration duration = SnackbarDuration.Short, object style = null)
        {
            Raise(sender, new SnackbarInteractionRequestEventArgs { Message = message, Command = command, Duration = duration, CustomType = style });
        }

        public static void OpenApp(object sender, string packageName)
        {
            Raise(sender, new OpenAppInteractionEventArgs { PackageName = packageName });
        }

        public static void GetAvailableBiometrics(object sender, Action<bool> callback)
        {
            Raise(sender, new GetAvailableBioMetricsEventArgs { Callback = callback });
        }

        public static void AuthenticateWithBiometrics(object sender, string reason, Action<bool> callback)
        {
            Raise(sender, new AuthenticateWithBiometricsEventArgs { Reason = reason, Callback = callback });
        }

        private static void Raise(object sender, InteractionRequestEventArgs args)
        {
            OnInteractionRequest?.Invoke(sender, args);
        }
    }
}
