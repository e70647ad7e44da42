/*
 * Shows a user's details by placing a UserFragment in the root view and handing it the loaded view
 * model. After data loads, images picked through the activity's ImageSelected event go to the view
 * model's file helper.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Controllers;
using Java.IO;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Droid.Base;
using CyveTo.Droid.Screens.Fragments;
using CyveTo.Droid.UI.ViewHolder.ListItems;

namespace CyveTo.Droid.Screens.Users
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    [ViewType(typeof(DetailViewModel))]
    public class DetailActivity : AppActivity<DetailViewModel>
    {
        private UserFragment _fragment;


        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            base.CreateUI(savedInstanceState);
            _fragment = new UserFragment();
            SupportFragmentManager.BeginTransaction().Replace(View.Id, _fragment).Commit();
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            _fragment.DoDataLoaded(ViewModel);

            // Detaching before attaching keeps one handler even if DataLoaded runs more than once.
            ImageSelected -= OnImageSelected;
            ImageSelected += OnImageSelected;
        }

        private void OnImageSelected(object sender, MediaInteractionPickedEventArgs e)
        {
            // If the view model has no SelectFileHelper at this point, the picked media is
            // dropped.
            ViewModel.SelectFileHelper?.OnFileSelected(e);
        }
    }
}
