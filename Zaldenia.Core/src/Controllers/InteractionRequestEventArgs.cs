using System;
using System.Linq;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// A request for something only the platform can do; Type tells which subclass it is.
    /// </summary>
    public class InteractionRequestEventArgs : EventArgs
    {
        public InteractionRequestEventArgs(InteractionType type)
        {
            Type = type;
        }

        public InteractionType Type { get; }
    }

    public class CallInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public CallInteractionRequestEventArgs() : base(InteractionType.Call) { }

        public string Number { get; set; }
    }

    public class MailInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public MailInteractionRequestEventArgs() : base(InteractionType.Mail) { }

        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class MapInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public MapInteractionRequestEventArgs() : base(InteractionType.Map) { }

        public double Lat { get; set; }
        public double Long { get; set; }
        public string Street { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }

        /// <summary>
        /// The given address parts joined with commas; empty when there are none.
        /// </summary>
        public string ToAddress()
        {
            return string.Join(", ", new[] { Street, PostalCode, City }.Where(i => !string.IsNullOrWhiteSpace(i)));
        }
    }

    public class MediaInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public MediaInteractionRequestEventArgs() : base(InteractionType.Media) { }

        public MediaPickType AllowedTypes { get; set; }
        public bool UseFrontCamera { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string[] MimeTypes { get; set; }

        /// <summary>
        /// True shows the platform's own source chooser rather than the app's dialog.
        /// </summary>
        public bool IsAlertSheet { get; set; }
    }

    public class PdfInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public PdfInteractionRequestEventArgs() : base(InteractionType.Pdf) { }

        public string Title { get; set; }
        public string PdfUrl { get; set; }
        public byte[] PdfBytes { get; set; }
    }

    public class PrintInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public PrintInteractionRequestEventArgs() : base(InteractionType.Print) { }

        public string Text { get; set; }
    }

    public class ShareInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public ShareInteractionRequestEventArgs() : base(InteractionType.Share) { }

        public string Text { get; set; }
        public string Url { get; set; }
        public byte[] Image { get; set; }
    }

    public class UrlInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public UrlInteractionRequestEventArgs() : base(InteractionType.Url) { }

        public string Url { get; set; }
    }

    public class SnackbarInteractionRequestEventArgs : InteractionRequestEventArgs
    {
        public SnackbarInteractionRequestEventArgs() : base(InteractionType.Snackbar) { }

        public string Message { get; set; }
        public SnackbarDuration Duration { get; set; }
        public ZaldeniaCommand Command { get; set; }

        /// <summary>
        /// The platform's style object for the bar, or null for the default look.
        /// </summary>
        public object CustomType { get; set; }
    }

    public class OpenAppInteractionEventArgs : InteractionRequestEventArgs
    {
        public OpenAppInteractionEventArgs() : base(InteractionType.OpenApp) { }

        public string PackageName { get; set; }
    }

    /// <summary>
    /// Asks whether the device can authenticate with biometrics; Callback gets the answer.
    /// </summary>
    public class GetAvailableBioMetricsEventArgs : InteractionRequestEventArgs
    {
        public GetAvailableBioMetricsEventArgs() : base(InteractionType.Biometrics) { }

        public Action<bool> Callback { get; set; }
    }

    /// <summary>
    /// Asks the user to authenticate with biometrics; Callback gets whether it succeeded.
    /// </summary>
    public class AuthenticateWithBiometricsEventArgs : InteractionRequestEventArgs
    {
        public AuthenticateWithBiometricsEventArgs() : base(InteractionType.FingerprintAuth) { }

        public string Reason { get; set; }
        public Action<bool> Callback { get; set; }
    }
}
