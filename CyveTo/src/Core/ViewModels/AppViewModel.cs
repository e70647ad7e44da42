/*
 * Abstract base for the app's view models. It exposes the current account and the right menu,
 * builds Sections on Load from the overridable CreateSection and CreateSectionItems, shows a
 * no-internet snackbar in PostLoad, and creates the dialog close and cancel commands. Common texts
 * are properties marked with translation keys.
 */
using Zaldenia.Core.BL.Accounts;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Contracts;
using CyveTo.Core.Controllers;
using CyveTo.Core.ViewModels.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using CyveTo.Core.Commands;
using Plugin.Connectivity;
using Xamarin.Essentials;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.DAL;
using System.Linq;
using CyveTo.Droid;
using Zaldenia.Android.Base.Utils;

namespace CyveTo.Core.ViewModels
{
    public abstract class AppViewModel : ViewModel
    {
        #region General

        /// <summary>
        /// Looked up from AccountController on every access rather than stored in this view model.
        /// </summary>
        protected CyveTo.Core.BL.Account Account => AccountController.Instance.CurrentAccount;

        public RightMenuViewModel RightMenuViewModel => AppData.GetRightMenuViewModel( );

        #endregion

        #region ViewModel stuff

        protected bool ShowedNoInternetMessage { get; set; }

        /// <summary>
        /// Only rebuilds Sections, so subclasses that await base.Load get fresh sections each time.
        /// </summary>
        protected override async Task Load()
        {
            SetSections( );
        }

        public override async Task PostLoad() 
        {
            // The flag limits the snackbar to once per instance, and subclasses can skip the check
            // by setting CheckInternet to false. The style offsets the snackbar by the navigation
            // bar height.
            if ( CheckInternet && !ShowedNoInternetMessage && !CrossConnectivity.Current.IsConnected )
            {
                InteractionController.Snackbar( this, T_NoInternet, null, SnackbarDuration.Long, new SnackbarStyle( ScreenUtils.GetNavigationBarHeight( ) ) );
                ShowedNoInternetMessage = true;
            }
        }

        #endregion

        #region Sections

        public Section[] Sections { get; protected set; }

        protected void SetSections()
        {
            Sections = CreateSection().ToArray();
        }

        protected virtual IEnumerable<Section> CreateSection()
        {
            // By default there is a single section whose items come from CreateSectionItems;
            // override either method to change the layout.
            return new []
            {
                new Section
                {
                    Items = CreateSectionItems().ToObservableCollection()
                }
            };
        }

        protected virtual IEnumerable<SectionItem> CreateSectionItems( )
        {
            // Empty by default, which gives one section with no items.
            return new List<SectionItem>();
        }

        #endregion

        #region Commands

        public ZaldeniaCommand C_Close { get; private set; }

        public ZaldeniaCommand C_Cancel { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
        
            // Both are DialogCancelCommand and differ only in Text, which is read from the
            // translation property when the command is created.
            C_Close = new DialogCancelCommand() { Text = T_Close };
            C_Cancel = new DialogCancelCommand() { Text = T_Cancel };
        }

        #endregion

        #region Translations
    
        [Translate( "Common_Close" )]
        public string T_Close { get; private set; }

        [Translate( "Common_Cancel" )]
        public string T_Cancel { get; private set; }

        [Translate( "Common_Yes" )]
        public string T_Yes { get; private set; }

        [Translate( "Common_No" )]
        public string T_No { get; private set; }

        [Translate( "Common_Ok" )]
        public string T_Ok { get; private set; }

        [Translate( "Common_NoInternet_Title" )]
        public string T_NoInternet { get; private set; }

        /// <summary>
        /// Defaults to true; PostLoad checks connectivity only while this is set.
        /// </summary>
        protected bool CheckInternet { get; set; } = true;

        #endregion
    }
    
}
