// Stand-in for Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat (Xamarin.Android.Support.Compat): the stand-in phone's fingerprint sensor (Stubs.Phone), none unless a caller gives it one.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.OS;

namespace Android.Support.V4.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        public const int FingerprintErrorHwUnavailable = 1;

        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => Stubs.Phone.EnrolledFingers != null;

        public bool HasEnrolledFingerprints => Stubs.Phone.EnrolledFingers?.Count > 0;

        /// <summary>
        /// Without a sensor Android answers at once with the hardware-unavailable error. Else it listens on the sensor and
        /// answers each touch on the main thread: an enrolled finger succeeds and ends the listening, another finger fails.
        /// </summary>
        public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Handler handler)
        {
            if (!IsHardwareDetected)
            {
                callback.OnAuthenticationError(FingerprintErrorHwUnavailable, null);
                return;
            }

            Stubs.Phone.SensorListener = finger => Host.Post(() =>
            {
                if (Stubs.Phone.EnrolledFingers.Contains(finger))
                {
                    Stubs.Phone.SensorListener = null;
                    callback.OnAuthenticationSucceeded(new AuthenticationResult());
                }
                else
                {
                    callback.OnAuthenticationFailed();
                }
            });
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

            public virtual void OnAuthenticationFailed()
            {
            }
        }
    }
}
