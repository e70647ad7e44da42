/*
 * Lets the signed-in user edit their profile. Load fetches the profile and its image, then hands
 * off to the base load once the profile exists, and CreateSectionItems builds form items whose
 * defaults and save callbacks are bound to CurrentItem. Picking a new image goes through
 * SelectFileHelper into NewImageBytes and the image item. Saving validates the first section,
 * copies each item's value back through its OnSave, and sends the profile, the new image and an
 * email-changed flag to UserController.Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Common;
using Zaldenia.Core.FormBuilder;
using Zaldenia.Core.Resources;
using Zaldenia.Core.ViewModels.Base;
using CyveTo.Core.BL;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.ViewModels.Users;
using CyveTo.Core.SAL;
using CyveTo.Core.BL.Sections;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Attributes;
using MoreLinq;
using SectionItem = CyveTo.Core.BL.Sections.SectionItem;

namespace CyveTo.Core.ViewModels.Common
{
    public class EditProfileViewModel : DetailViewModel<User>
    {
        public SelectFileHelper SelectFileHelper { get; }
       
        /// <summary>
        /// Image fetched at load time; it only seeds the image item's default value.
        /// </summary>
        private byte[] ImageBytes { get; set; }
        /// <summary>
        /// Set only when the user picks a file, so it stays null when the image was not changed;
        /// this is what gets sent on save.
        /// </summary>
        private byte[] NewImageBytes { get; set; }

        /// <summary>
        /// Email as last loaded or successfully saved, compared with the edited email to tell
        /// Update whether the address changed.
        /// </summary>
        private string OldEmail { get; set; }

        /// <summary>
        /// Items are kept in fields so the validators and ImageBytesChanged can reach them after
        /// the form is built.
        /// </summary>
        SectionItem _sImage;
        SectionItem _sFirstName;
        SectionItem _sMiddleName;
        SectionItem _sLastName;
        SectionItem _sEmail;
        SectionItem _sHometown;
        SectionItem _sShare;
        SectionItem _sShareLocation;

        public EditProfileViewModel()
        {
            IsCacheable = false;
            // The file-picker callback routes the chosen bytes into ImageBytesChanged.
            SelectFileHelper = new SelectFileHelper(this, null, (res) => ImageBytesChanged(res));
        }

        public void ImageBytesChanged(byte[] image)
        {
            NewImageBytes = image;

            // The image item is null until the form has been enumerated; the bytes are still kept
            // in NewImageBytes so they are sent on save.
            if(_sImage != null)
                _sImage.Value = image;
        }

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;

                CurrentItem = await ProfileApiParser.Instance.Get(Account.User.Id);

                // A null profile skips the image fetch, OldEmail and the base load, leaving only
                // the finally block to clear IsLoading.
                if (CurrentItem != null)
                {
                    ImageBytes = await UserController.Instance.GetImage(CurrentItem);
                    OldEmail = CurrentItem.Email;
                    await base.Load();
                }
            }
            finally
            {
                // Runs even when Get or GetImage throws; the exception still propagates after the
                // flag is cleared.
                if(IsLoading)
                    IsLoading = false;
            }
        }

        private bool FirstNameValidation()
        {
	        // A null value becomes a null string, which IsNullOrWhiteSpace treats as blank, so
	        // empty and whitespace-only names fail.
	        if(!string.IsNullOrWhiteSpace(_sFirstName.Value?.ToString()))
	        {
		        return true;
	        }
	        // T_FieldIsRequired is used as a format string with the field's placeholder inserted,
	        // naming the missing field in the message.
	        SetErrorMessage(string.Format(T_FieldIsRequired, _sFirstName.Placeholder));
	        return false;
        }
        
        private bool LastNameValidation()
        {
	        if(!string.IsNullOrWhiteSpace(_sLastName.Value?.ToString()))
	        {
		        return true;
	        }
	        SetErrorMessage(string.Format(T_FieldIsRequired, _sLastName.Placeholder));
	        return false;
        }
        
        private bool EmailValidation()
        {
	        // An empty field passes null here.
	        if(Zaldenia.Core.Common.Utils.IsValidEmailAddress(_sEmail.Value?.ToString()))
	        {
		        return true;
	        }
	        SetErrorMessage(T_IncorrectEmail);
	        return false;
        }

        protected string ErrorMessage { get; set; }
        
        /// <summary>
        /// Only the first message after a reset is kept, so when several validators fail in one
        /// pass the dialog shows the first one that ran.
        /// </summary>
        protected void SetErrorMessage(string message)
        {
	        if (string.IsNullOrWhiteSpace(ErrorMessage))
	        {
		        ErrorMessage = message;
	        }
        }
        
        /// <summary>
        /// Must run before each validation pass, otherwise a stale message would block every new
        /// one.
        /// </summary>
        protected void ResetErrorMessage()
        {
	        ErrorMessage = string.Empty;
        }

        /// <summary>
        /// The iterator is lazy, so each field is assigned only when enumeration reaches its item,
        /// and CurrentItem must already be loaded.
        /// </summary>
        protected override IEnumerable<SectionItem> CreateSectionItems()
        {
	        // Has no OnSave; a new image reaches the server only through NewImageBytes, and
	        // tapping opens file selection whose callback is ImageBytesChanged.
	        yield return _sImage = new SectionItem
	        {
		        Type = SectionItemType.Custom,
		        CustomType = CustomSectionItemType.Image,
		        DefaultValue = ImageBytes,
		        OnTapped = SelectFileHelper.C_SelectFile
	        };

	        yield return _sFirstName = new SectionItem
	        {
		        Type = SectionItemType.Input,
		        Placeholder = T_FirstName,
		        DefaultValue = CurrentItem.FirstName,
		        ValidateFunction = FirstNameValidation,
		        OnSave = v => CurrentItem.FirstName = v as string,
		        IsRequired = true,
		        IsEdit = true
	        };

	        // Groups middle and last name in one row; the wrapper itself is not stored, only its
	        // two child items are, and only the last name is required.
	        yield return new SplitSectionItem
	        {
		        Type = SectionItemType.Custom,
		        CustomType = CustomSectionItemType.SplitSectionInputItem,
		        IsEdit = true,
		        SectionItems = new SectionItem[]
	        {
		        _sMiddleName = new SectionItem
		        {
                    Type = SectionItemType.Input,
                    Placeholder = T_MiddleName,
                    DefaultValue = CurrentItem.Tussenvoegsel,
                    OnSave = v => CurrentItem.Tussenvoegsel = v as string
	        },
		        
		    _sLastName = new SectionItem
		    {
		        Type = SectionItemType.Input,
		        Placeholder = T_LastName,
		        DefaultValue = CurrentItem.LastName,
		        ValidateFunction = LastNameValidation,
		        OnSave = v => CurrentItem.LastName = v as string,
		        IsRequired = true
		    }
		        }
	        };

	        yield return _sEmail = new SectionItem
	        {
		        Type = SectionItemType.Email,
		        KeyboardType = KeyboardType.Email,
		        Placeholder = T_Email,
		        DefaultValue = CurrentItem.Email,
		        ValidateFunction = EmailValidation,
		        OnSave = v => CurrentItem.Email = v as string,
		        IsRequired = true,
		        IsEdit = true
	        };

	        yield return _sHometown = new SectionItem
	        {
		        Type = SectionItemType.Input,
		        Placeholder = T_Hometown,
		        DefaultValue = CurrentItem.Hometown,
		        OnSave = v => CurrentItem.Hometown = v as string,
		        IsEdit = true
	        };

	        var shareOptions = Zaldenia.Core.Common.Utils.ConvertEnumToListItems(typeof(ShareWith));

	        // Tapping navigates to ShareListViewModel with this item as parameter; that view
	        // writes the chosen list item back into this item's Value.
	        yield return _sShare = new SectionItem
	        {
		        Type = SectionItemType.Custom,
		        CustomType = CustomSectionItemType.Share,
		        OnTapped = new Command(p => Navigate<Common.Helpers.ShareListViewModel>(_sShare)),
		        DefaultValue = shareOptions.FirstOrDefault(q => Convert.ToInt32(q.ListValue) == (int)CurrentItem.Share) ?? shareOptions.FirstOrDefault(),
		        Title = T_Share,
		        OnSave = v =>
		        {
			        // If the value is not a BaseListItem, ListValue is null and Convert.ToInt32 of
			        // a null string gives 0, so Share becomes the enum member numbered 0.
			        CurrentItem.Share = (ShareWith)Convert.ToInt32((v as Zaldenia.Core.BL.BaseListItem)?.ListValue);
		        },
		        IsEdit = true
	        };
	        yield return _sShareLocation = new SectionItem
	        {
		        Type = SectionItemType.Switch,
		        Title = T_ShareLocationAutomatically,
		        DefaultValue = CurrentItem.Settings.ShareLocationAutomatically,
		        OnSave = v => CurrentItem.Settings.ShareLocationAutomatically = (bool)v,
		        IsEdit = true
	        };
        }

        public ZaldeniaCommand C_Save { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

	        C_Save = new Command(DoSave) { Text = T_Save };
        }

        private async void DoSave(object obj)
        {
	        IsLoading = true;
	        try
	        {
		        ResetErrorMessage();
		        // Only the first section is validated; failures collect their message through
		        // SetErrorMessage.
		        var validated = Sections.First().Validate(true);
		        
		        if (!validated)
		        {
			        RaiseDialog(T_ValidationError_Title, ErrorMessage, C_Close);
			        return;
		        }

		        // Values are copied into CurrentItem only after validation passes, so a rejected
		        // form leaves the loaded profile untouched.
		        Sections.First().Items.ForEach(i => i.OnSave?.Invoke(i.Value));

				// The third argument is true only when the edited email differs from OldEmail.
				var profileUpdateResponse = await UserController.Instance.Update(CurrentItem, NewImageBytes, OldEmail != CurrentItem.Email);
				// Three outcomes: success with no message shows a snackbar, success with a message
				// shows it in an OK dialog, and failure shows the message with a Close button.
				if(profileUpdateResponse.Success && profileUpdateResponse.Message == null)
		        {
			        IsLoading = false;
			        // Updated only on success, so after a failed save the email still counts as
			        // changed on the next attempt.
			        OldEmail = CurrentItem.Email;
			        // The snackbar is offset above the navigation bar by its height plus 83 dp
			        // converted to pixels.
			        InteractionController.Snackbar(this,
				        T_UpdatedProfile_Successfully,
				        null,
				        SnackbarDuration.Long,
				        new CyveTo.Droid.SnackbarStyle(Zaldenia.Android.Base.Utils.ScreenUtils.GetNavigationBarHeight() + Zaldenia.Android.UI.ViewExtensions.DpToPx(83)));
		        }
		        else if (profileUpdateResponse.Success)
		        {
			        IsLoading = false;
			        OldEmail = CurrentItem.Email;
			        ShowDialog(profileUpdateResponse.Message, new DialogCancelCommand { Text = T_Ok });
		        }
		        else
		        {
			        IsLoading = false;
			        ShowDialog(profileUpdateResponse.Message, new DialogCancelCommand { Text = T_Close });
		        }
	        }
	        finally
	        {
		        // Covers the early return after failed validation and any exception from Update.
		        if(IsLoading)
			        IsLoading = false;
	        }
        }

        private void ShowDialog(string message, ZaldeniaCommand command)
        {
	        // Dialogs raised this way have an empty title.
	        RaiseDialog(string.Empty, message, command);
        }

        [Translate("Common_Email")]
        public string T_Email { get; private set; }
        [Translate("Auth_Register_FirstName")]
        public string T_FirstName { get; private set; }
        [Translate("Auth_Register_MiddleName")]
        public string T_MiddleName { get; private set; }
        [Translate("Auth_Register_LastName")]
        public string T_LastName { get; private set; }
        [Translate("Auth_Register_FieldIsRequired")]
        public string T_FieldIsRequired { get; private set; }
        [Translate("Auth_Register_IncorrectEmail")]
        public string T_IncorrectEmail { get; private set; }
        [Translate("Common_Save")]
        public string T_Save { get; private set; }
        /// <summary>
        /// Unlike the properties above, these carry no Translate attribute.
        /// </summary>
        public string T_Hometown { get; private set; }
        public string T_Share { get; private set; }
        public string T_ShareLocationAutomatically { get; private set; }
        public string T_ValidationError_Title { get; private set; }
        public string T_UpdatedProfile_Successfully { get; private set; }
    }
}
