// Stand-in for Android.Views.InputMethods (Mono.Android): the soft-keyboard service; there is no keyboard to hide.
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }

    [Flags]
    public enum HideSoftInputFlags
    {
    }
}
