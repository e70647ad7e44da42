// Stand-in for Android.Support.V4.App.FragmentActivity (Xamarin.Android.Support.Fragment): an activity that hosts fragments.
using System;
using Android.App;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        FragmentManager fragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));

        internal override void DispatchState(int state)
        {
            fragmentManager?.MoveTo(state);
        }
    }
}
