// Stand-in for Android.Views.ContextThemeWrapper (Mono.Android): the base of Activity.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        protected ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
