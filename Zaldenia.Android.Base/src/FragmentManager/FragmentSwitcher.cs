/*
 * Replaces whatever fragment sits in the container with the given one through a support fragment
 * transaction, logging the fragment's type name first; a null fragment is ignored.
 */
using Android.Support.V7.App;
using Android.Views;
using Zaldenia.Android.Base.Util.Logging;

namespace Zaldenia.Android.Base.FragmentManager
{
    /// <summary>
    /// Shows one fragment at a time in a container view; the container needs an Id.
    /// </summary>
    public class FragmentSwitcher
    {
        private readonly AppCompatActivity _activity;
        private readonly ViewGroup _container;

        public FragmentSwitcher(AppCompatActivity activity, ViewGroup container)
        {
            _activity = activity;
            _container = container;
        }

        public void SetFragment(global::Android.Support.V4.App.Fragment fragment)
        {
            if (fragment == null)
            {
                return;
            }

            Logger.Log(nameof(FragmentSwitcher), fragment.GetType().Name);
            // Commit schedules the transaction instead of running it at once, so the new fragment
            // is not yet attached when this method returns.
            _activity.SupportFragmentManager.BeginTransaction().Replace(_container.Id, fragment).Commit();
        }
    }
}
