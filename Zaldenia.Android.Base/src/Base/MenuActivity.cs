/*
 * Base for activities that host fragments: after the usual BaseActivity setup it creates the
 * fragment named by DefaultFragmentType, gives it the navigation id, records it as CurrentFragment
 * and hands it to OnNavigation with the view model's title.
 */
using System;
using Android.OS;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Base.Base
{
    public abstract class MenuActivity<T> : BaseActivity<T>, IMenuActivity where T : ViewModel, new()
    {
        public abstract void OnNavigation(IBaseFragment fragment, string title = "");
        protected abstract Type DefaultFragmentType { get; }
        public IBaseFragment CurrentFragment { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Log($"{DefaultFragmentType}");

            // Activator needs a public parameterless constructor, and Guid.Parse throws when the
            // id is missing or malformed; any failure is logged and the remaining steps are
            // skipped.
            try
            {
                NavigationGuid = Intent.GetStringExtra(Constants.NAVIGATIONGUID);
                IBaseFragment fragment = (IBaseFragment)Activator.CreateInstance(DefaultFragmentType);
                fragment.NavigationGuid = Guid.Parse(NavigationGuid);

                CurrentFragment = fragment;

                OnNavigation(fragment, ViewModel.Title);
            }
            catch (Exception e)
            {
                Log("Exception: " + e.Message);
            }
        }
    }
}
