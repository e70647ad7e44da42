/*
 * Hosts the main screen: a top bar above a slide menu whose content area swaps fragments and whose
 * right side lists the right menu view model's items. CreateUI builds the layout, and through
 * MainContent and RightMenu it creates the container, fragment switcher, menu list and footer text
 * that DataLoaded and navigation use later. When the menu moves, the top bar's title, icon and
 * filter are updated. Back closes the menu first, then returns to the home fragment, and only then
 * leaves. A picked image goes to the SelectFileHelper of the menu's view model or of the current
 * fragment's view model.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.FragmentManager;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.UI;
using Zaldenia.Android.Base.UI.SlideMenu;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Controllers;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using AlertDialog = Android.App.AlertDialog;
using Object = Java.Lang.Object;

namespace CyveTo.Droid.Screens.Common
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    [ViewType(typeof(MainViewModel))]
    public class MainActivity : MenuActivity<MainViewModel>
    {
        private LinearLayout _view;

        private AppTopBar _topBar;
        public AppTopBar TopBar => _topBar;

        private SlideMenuView _slideMenu;

        private LinearLayout _container;
        /// <summary>
        /// Swaps fragments inside _container and stays null until MainContent runs.
        /// </summary>
        private FragmentSwitcher _switcher;

        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<MenuItem, MenuViewHolder> _adapter;
        private TextView _appBy;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            IsMain = true;
            EnabledLoader = false;

            //Layout
            _view = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
            _view.Orientation = Orientation.Vertical;

            _topBar = ViewBuilder.CreateView<AppTopBar>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            _view.AddView(_topBar);

            _slideMenu = ViewBuilder.CreateView<SlideMenuView>(this, ViewBuilder.Match, ViewBuilder.Match);
            // Only the right menu is used: the left side is disabled and LeftMenu supplies an
            // empty layout for it.
            _slideMenu.SetLeftEnabled(false);
            _slideMenu.SetContent(MainContent(), LeftMenu(), RightMenu());
            _slideMenu.Enabled = false;
            // Removing the handler before adding it keeps one OnPositionChanged subscription on
            // this view.
            _slideMenu.OnPositionChanged -= OnPositionChanged;
            _slideMenu.OnPositionChanged += OnPositionChanged;
            _view.AddView(_slideMenu);

            // The top bar's menu button opens and closes the right menu.
            _topBar.SetMenuNavigation(_slideMenu.ToggleRightMenu);
            // The light status bar flag asks Android to draw dark status bar icons over the colour
            // set next.
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            SetStatusBarColor(Colors.Blue5);

            SetContentView(_view);

        }

        public override void OnBackPressed()
        {
            // Back works in three steps: an open right menu is closed, then any fragment other
            // than HomeFragment runs C_GoHome, and only on HomeFragment with the menu closed does
            // the default Back behaviour run.
            if (_slideMenu.RightMenuOut)
            {
                _slideMenu.CloseAll();
                return;
            }

            if (CurrentFragment.GetType() != typeof(Screens.Fragments.HomeFragment))
            {
                ViewModel.C_GoHome?.Execute();
                return;
            }

            base.OnBackPressed();
        }

        private void OnPositionChanged(object sender, float e)
        {
            // The top bar update touches views, so it is posted to the UI thread.
            RunOnUiThread(() =>
            {
                // With the right menu out, the bar shows the menu's title and a close icon and
                // hides the filter.
                if (_slideMenu.RightMenuOut)
                {
                   _topBar.Title = ViewModel.RightMenuViewModel.Title;
                   _topBar.SetMenuCloseIcon();
                   _topBar.SetFilter(false, null, false);
                }
                else
                {
                    // With the menu closed, the filter shows only on HomeFragment. It calls
                    // C_ToggleFilter and gets ShowFilter as its third argument. The current
                    // fragment then sets its own title.
                    _topBar.SetFilter(CurrentFragment.GetType() == typeof(Screens.Fragments.HomeFragment), () =>
                    {
                        ViewModel.C_ToggleFilter?.Execute();
                    }, ViewModel.ShowFilter);

                    (CurrentFragment as IAppFragment)?.SetTitle(this);
                    _topBar.SetMenuIcon();
                }
            });
        }

        /// <summary>
        /// Waits for the right menu's load task before building the menu adapter, so the menu list
        /// and footer text stay empty until it finishes. Because the method is async void, an
        /// exception from the task is not passed back to the caller.
        /// </summary>
        protected override async void DataLoaded()
        {
            await ViewModel.RightMenuViewModel.LoadTask;
            _topBar.SetMenuIcon();

            //Adapter
            _adapter = new GenericRecyclerViewAdapter<MenuItem, MenuViewHolder>(ViewModel.RightMenuViewModel.Items, x => { return new MenuViewHolder(x); });
            _adapter.ItemClick -= OnItemClick;
            _adapter.ItemClick += OnItemClick;
            _list.SetAdapter(_adapter);

            // The footer text under the menu list comes from T_Trademark.
            _appBy.Text = ViewModel.RightMenuViewModel.T_Trademark;

            //Image pick event
            ImageSelected -= OnImageSelected;
            ImageSelected += OnImageSelected;
        }

        private void OnImageSelected(object sender, MediaInteractionPickedEventArgs e)
        {
            // If the menu does not exist yet, the picked image is dropped.
            if (_slideMenu == null)
            {
                return;
            }

            // An open right menu takes precedence. Otherwise the exact type of the current
            // fragment decides which view model's SelectFileHelper gets the file, so subclasses do
            // not match and any other fragment drops it.
            if (_slideMenu.RightMenuOut)
            {
                ViewModel.RightMenuViewModel.SelectFileHelper?.OnFileSelected(e);
            }
            else if (CurrentFragment.GetType() == typeof(Screens.Fragments.UserFragment))
            {
                ((CurrentFragment as IAppFragment)?.GetAppViewModel() as DetailViewModel)?.SelectFileHelper?.OnFileSelected(e);
            }
            else if (CurrentFragment.GetType() == typeof(Screens.Fragments.HomeFragment))
            {
                ((CurrentFragment as IAppFragment)?.GetAppViewModel() as MainViewModel)?.SelectFileHelper?.OnFileSelected(e);
            }
            else if (CurrentFragment.GetType() == typeof(Screens.Fragments.EditProfileFragment))
            {
                ((CurrentFragment as IAppFragment)?.GetAppViewModel() as EditProfileViewModel)?.SelectFileHelper?.OnFileSelected(e);
            }
        }

        private void OnItemClick(object sender, int e)
        {
            // The position indexes the right menu's Items directly, so the list order must match
            // that collection.
            ViewModel.RightMenuViewModel.C_ItemTapped?.Execute(ViewModel.RightMenuViewModel.Items[e]);
        }

        /// <summary>
        /// Navigating closes the menu and places the new fragment in the content container.
        /// </summary>
        public override void OnNavigation(IBaseFragment fragment, string title = "")
        {
            _slideMenu?.CloseAll();
            _switcher?.SetFragment(fragment as Android.Support.V4.App.Fragment);
        }

        /// <summary>
        /// HomeFragment is shown by default, and Back and the filter checks also compare against
        /// it.
        /// </summary>
        protected override Type DefaultFragmentType => typeof(Screens.Fragments.HomeFragment);

        #region UI

        private ViewGroup MainContent()
        {
            _container = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
            // A generated id gives the container an id, because fragment transactions target
            // containers by id.
            _container.Id = Android.Views.View.GenerateViewId();
            _container.SetBackgroundColor(Color.White);

            // The switcher depends on _container, so this must run before any navigation.
            _switcher = new FragmentSwitcher(this, _container);

            return _container;
        }

        private ViewGroup LeftMenu()
        {
            return ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
        }

        private ViewGroup RightMenu()
        {
            LinearLayout view = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
            view.Orientation = Orientation.Vertical;
            view.Background = Drawables.FadeDrawable;

            // Zero height with weight 1 lets the list fill the space above the footer text.
            _list = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match, 0);
            view.AddView(_list);
            _list.SetWeight(1f);

            _appBy = ViewBuilder.CreateView<TextView>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            _appBy.Gravity = GravityFlags.Center;
            _appBy.SetSize(14);
            _appBy.SetFont(Fonts.Regular);
            _appBy.SetTextColor(Colors.Green);
            _appBy.SetMargins(0, 16.DpToPx());
            view.AddView(_appBy);

            return view;
        }

        #endregion

        private void FilterPressed()
        {
            ViewModel.C_ToggleFilter?.Execute();
        }
    }
}
