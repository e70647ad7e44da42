/*
 * Side menu of fixed entries built by GetMenuItems on each load. Tapping an entry either runs its
 * Action or navigates to its ViewType with its Parameter and NavigationType. The logout entry asks
 * for confirmation in a dialog whose confirm command logs out and returns to the splash screen,
 * and the add-catch entry starts file selection through SelectFileHelper.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.Controllers;
using CyveTo.Core.Commands;
using Zaldenia.Core.ViewModels.Base;
using MenuItem = CyveTo.Core.BL.Helpers.MenuItem;

namespace CyveTo.Core.ViewModels.Common
{
    public class RightMenuViewModel : ListViewModel<MenuItem>
    {
        public SelectFileHelper SelectFileHelper { get; }

        public RightMenuViewModel()
        {
            IsCacheable = false;
            CheckInternet = false;
            // No result callback is given; this helper is only used to start file choice from the
            // add-catch entry.
            SelectFileHelper = new SelectFileHelper(this, null, null);
        }

        protected override async Task Load()
        {
            await base.Load();

            // Titles and the user id are read while enumerating, so the entries reflect the values
            // current at load time.
            Items = new System.Collections.ObjectModel.ObservableCollection<MenuItem>(GetMenuItems());
        }

        protected ZaldeniaCommand C_Logout { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_ItemTapped = new Command(DoItemTapped);

            C_Logout = new Command(DoLogout) { Text = T_Logout };
        }

        private void DoItemTapped(object obj)
        {
            if (!(obj is MenuItem menuItem))
            {
                return;
            }

            // An Action takes priority; entries that have one never navigate.
            if (menuItem.Action != null)
            {
                menuItem.Action();
                return;
            }

            // The Default type uses the overload without a source type rather than passing Default
            // through.
            if (menuItem.NavigationType != NavigationSourceType.Default)
            {
                Navigate(menuItem.ViewType, menuItem.Parameter, menuItem.NavigationType);
            }
            else
            {
                Navigate(menuItem.ViewType, menuItem.Parameter);
            }
        }

        private async void DoLogout(object param)
        {
            // Logout completes before navigating, so the splash screen starts with the account
            // already logged out.
            await AccountController.Instance.Logout();
            Navigate<SplashViewModel>(null, NavigationSourceType.Inside);
        }

        public string T_Gallery { get; private set; }
        public string T_AddCatch { get; private set; }
        public string T_MyCatches { get; private set; }
        public string T_News { get; private set; }
        public string T_Mates { get; private set; }
        public string T_About { get; private set; }
        public string T_Logout { get; private set; }
        public string T_Logout_Body { get; private set; }
        public string T_Trademark { get; private set; }
        public string T_EditProfile { get; private set; }

        private IEnumerable<MenuItem> GetMenuItems()
        {
	        yield return new MenuItem
	        {
		        Title = T_Gallery,
		        ViewType = typeof(MainViewModel),
		        NavigationType = NavigationSourceType.Root
	        };
	        
	        yield return new MenuItem
	        {
		        Title = T_AddCatch,
		        Action = () =>
		        {
			        // The flag is set before the command runs so the helper can tell the choice
			        // came from this menu; a null command means nothing happens.
			        SelectFileHelper.ArrivedFromRightMenu = true;
			        SelectFileHelper.C_FileChoices?.Execute();
		        }
	        };
	        
	        yield return new MenuItem
	        {
		        Title = T_MyCatches,
		        ViewType = typeof(CyveTo.Core.ViewModels.Users.DetailViewModel),
		        NavigationType = NavigationSourceType.Root,
                Parameter = Account.Token.User.Id
            };
	        
	        yield return new MenuItem
	        {
		        Title = T_Mates,
		        ViewType = typeof(Users.FriendListViewModel),
		        NavigationType = NavigationSourceType.Root
	        };
	        
	        yield return new MenuItem
	        {
		        Title = T_EditProfile,
		        ViewType = typeof(EditProfileViewModel),
		        NavigationType = NavigationSourceType.Root
            };
	        
	        yield return new MenuItem
	        {
		        Title = T_News,
		        ViewType = typeof(News.ListViewModel),
		        NavigationType = NavigationSourceType.Root
	        };
	        
	        yield return new MenuItem
	        {
		        Title = T_About,
		        ViewType = typeof(AboutViewModel),
		        NavigationType = NavigationSourceType.Root
	        };

	        // Featured entry whose action only raises a confirmation dialog; C_Logout runs only if
	        // the user confirms.
	        yield return new MenuItem
	        {
		        Title = T_Logout,
		        Featured = true,
		        Action = () =>
		        {
			        RaiseDialog(
				        string.Empty,
				        T_Logout_Body,
				        C_Logout,
				        new DialogCancelCommand
				        {
					        Text = T_Cancel
				        });
		        }
            };
		}
    }
}
