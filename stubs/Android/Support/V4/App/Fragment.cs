// Stand-in for Android.Support.V4.App.Fragment (Xamarin.Android.Support.Fragment): a part of a screen whose lifecycle its FragmentManager runs.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int State;

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public global::Android.Views.View View { get; internal set; }

        public int Id { get; internal set; }

        /// <summary>
        /// Overrides need not call base here; the real Fragment throws SuperNotCalledException when
        /// a lifecycle override skips it.
        /// </summary>
        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }
    }
}
