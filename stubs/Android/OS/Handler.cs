// Stand-in for Android.OS.Handler and Looper (Mono.Android): posts work to the UI thread the device runs.
using System;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Host.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Host.Post(action));
            return true;
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper;
    }
}
