// Stand-in for Android.Support.V4.App.FragmentActivity (Xamarin.Android.Support.Fragment): an activity that hosts fragments.
using Android.App;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        FragmentManager fragmentManager;

        /// <summary>
        /// A manager first made after onCreate misses earlier lifecycle states.
        /// </summary>
        public FragmentManager SupportFragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));

        internal override void DispatchState(int state)
        {
            fragmentManager?.MoveTo(state);
        }
    }
}
