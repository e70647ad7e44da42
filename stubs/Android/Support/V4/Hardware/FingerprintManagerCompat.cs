// Stand-in for Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat (Xamarin.Android.Support.Compat): the stand-in phone has no fingerprint sensor.
using Android.Content;
using Android.OS;
using Android.Support.V4.OS;

namespace Android.Support.V4.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        public const int FingerprintErrorHwUnavailable = 1;

        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => false;

        public bool HasEnrolledFingerprints => false;

        /// <summary>Without a sensor Android answers at once with the hardware-unavailable error.</summary>
        public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Handler handler)
        {
            callback.OnAuthenticationError(FingerprintErrorHwUnavailable, null);
        }

        public class CryptoObject : Java.Lang.Object
        {
        }

        public class AuthenticationResult : Java.Lang.Object
        {
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }
        }
    }
}
