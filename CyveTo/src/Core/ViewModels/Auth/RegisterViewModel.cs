/*
 * Drives the sign-up screen: it builds the form items, checks them, copies their values into a new
 * User and posts it through AuthApiParser.Register. CreateSectionItems stores references to the
 * input items in the _s fields. The validators, the register command and DoLogin read those fields
 * later, so the items must be created before any of them run. Each validator reports failure
 * through SetErrorMessage, and DoRegister shows the collected message in a dialog. After a
 * successful registration the dialog's continue command signs in with the entered email and
 * password and opens the main screen.
 */
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels.Common;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveTo.Core.ViewModels.Auth
{
	public class RegisterViewModel : DetailViewModel<User>
	{
		SectionItem _sFirstName;
		SectionItem _sMiddleName;
		SectionItem _sLastName;
		SectionItem _sEmail;
		SectionItem _sFishCardNumber;
		SectionItem _sPassword;
		SectionItem _sRepeatPassword;
		SectionItem _sAcceptTerms;

		public RegisterViewModel()
		{
			IsCacheable = false;
		}

		protected override void SetParameter(object Parameter)
		{
			// The parameter is ignored. Every visit starts from an empty User that the items'
			// OnSave callbacks fill in.
			CurrentItem = new User();
		}

		public string T_FieldIsRequired { get; private set; }

		public string T_IncorrectEmail { get; private set; }

		public string T_PasswordsDontMatch { get; private set; } 
			
		public string T_Terms { get; private set; }

		#region Validation

		bool FirstNameValidation()
		{
			// The null-conditional covers an unset value, and whitespace-only input counts as
			// empty. The item's placeholder fills the slot in the required-field text.
			if (string.IsNullOrWhiteSpace(_sFirstName.Value?.ToString()))
			{
				SetErrorMessage(string.Format(T_FieldIsRequired, _sFirstName.Placeholder));
				return false;
			}

			return true;
		}

		bool LastNameValidation()
		{
			if (string.IsNullOrWhiteSpace(_sLastName.Value?.ToString()))
			{
				SetErrorMessage(string.Format(T_FieldIsRequired, _sLastName.Placeholder));
				return false;
			}

			return true;
		}

		bool EmailValidation()
		{
			if (Zaldenia.Core.Common.Utils.IsValidEmailAddress(_sEmail.Value?.ToString()))
			{
				return true;
			}

			SetErrorMessage(T_IncorrectEmail);
			return false;
		}

		bool PasswordValidation()
		{
			if (string.IsNullOrWhiteSpace(_sPassword.Value?.ToString()))
			{
				SetErrorMessage(string.Format(T_FieldIsRequired, _sPassword.Placeholder));
				return false;
			}

			return true;
		}

		bool RepeatPasswordValidation()
		{
			if (string.IsNullOrWhiteSpace(_sRepeatPassword.Value?.ToString()))
			{
				SetErrorMessage(string.Format(T_FieldIsRequired, _sRepeatPassword.Placeholder));
				return false;
			}

			// Both values are compared as strings. The empty case was already rejected above, so
			// this only catches differing text.
			if (_sPassword.Value?.ToString() != _sRepeatPassword.Value?.ToString())
			{
				SetErrorMessage(T_PasswordsDontMatch);
				return false;
			}
				
			return true;
		}

		bool AcceptTermsValidation()
		{
			// Value must hold a boolean; the checkbox is created with DefaultValue false.
			if ((bool)_sAcceptTerms.Value)
			{
				return true;
			}
			SetErrorMessage(string.Format(T_FieldIsRequired, T_Terms));
			return false;
		}

		protected string ErrorMessage { get; set; }

		/// <summary>
		/// The first message wins. After ResetErrorMessage, only the first failing validator's text
		/// is kept; for example, an empty first name and a bad email show only the first-name
		/// message.
		/// </summary>
		protected void SetErrorMessage(string message)
		{
			if (string.IsNullOrWhiteSpace(ErrorMessage))
			{
				ErrorMessage = message;
			}
		}

		protected void ResetErrorMessage()
		{
			ErrorMessage = string.Empty;
		}
		#endregion

		[Translate("Common_Email")]
		public string T_Email { get; private set; }

		[Translate("Common_Password")]
		public string T_Password { get; private set; }

		public string T_Body { get; private set; }

		#region SectionItemology

		protected override IEnumerable<SectionItem> CreateSectionItems()
		{
			// The header item is not required, so CanDoRegister ignores it, and it has no OnSave.
			yield return new SectionItem
			{
				Type = SectionItemType.Html,
				Value = Utils.GenerateHtml("AboutTemplate.html", string.Empty, T_Body, true),
			};

			// The assignment inside yield return keeps a reference to the item, but only once
			// enumeration reaches this point.
			yield return _sFirstName = new SectionItem
			{
				Type = SectionItemType.TextInput,
				Placeholder = T_FirstName,
				OnValueChanged = v => { C_Register.CanExecute(v); },
				ValidateFunction = FirstNameValidation,
				OnSave = v => CurrentItem.FirstName = v as string,
				IsRequired = true
			};

			// The middle and last name share one row; only the last name is required and
			// validated.
			yield return new SplitSectionItem
			{
				CustomType = CustomSectionItemType.SplitSectionInputItem,
				SectionItems = new[]
				{
					_sMiddleName = new SectionItem
					{
						Type = SectionItemType.TextInput,
						Placeholder = T_MiddleName,
						OnValueChanged = v => { C_Register.CanExecute(v); },
						OnSave = v => CurrentItem.Tussenvoegsel = v as string,

					},
					_sLastName = new SectionItem
					{
						Type = SectionItemType.TextInput,
						Placeholder = T_LastName,
						OnValueChanged = v => { C_Register.CanExecute(v); },
						ValidateFunction = LastNameValidation,
						OnSave = v => CurrentItem.LastName = v as string,
						IsRequired = true
					}
				}
			};

			yield return _sEmail = new SectionItem
			{
				Type = SectionItemType.EmailAddress,
				KeyboardType = KeyboardType.Email,
				Placeholder = T_Email,
				ValidateFunction = EmailValidation,
				OnValueChanged = v => { C_Register.CanExecute(v); },
				OnSave = v => CurrentItem.Email = v as string,
				IsRequired = true
			};
			yield return _sFishCardNumber = new SectionItem
			{
				Type = SectionItemType.TextInput,
				Placeholder = T_FishCardNumber,
				OnValueChanged = v => { C_Register.CanExecute(v); },
				OnSave = v => CurrentItem.FishingCardNumber = v as string,
				KeyboardType = KeyboardType.Telephone
			};
			// Neither password item has OnSave. The password reaches the User only through Logins
			// in DoRegister.
			yield return _sPassword = new SectionItem
			{
				Type = SectionItemType.PasswordInput,
				KeyboardType = KeyboardType.Password,
				Placeholder = T_Password,
				OnValueChanged = v => { C_Register.CanExecute(v); },
				ValidateFunction = PasswordValidation,
				IsRequired = true
			};
			yield return _sRepeatPassword = new SectionItem
			{
				Type = SectionItemType.PasswordInput,
				KeyboardType = KeyboardType.Password,
				Placeholder = T_RepeatPassword,
				OnValueChanged = v => { C_Register.CanExecute(v); },
				ValidateFunction = RepeatPasswordValidation,
				IsRequired = true
			};
			yield return _sAcceptTerms = new SectionItem
			{
				Type = SectionItemType.CheckBox,
				Title = T_IAcceptTheTerms,
				DefaultValue = false,
                OnValueChanged = v => { C_Register.CanExecute(v); },
                ValidateFunction = AcceptTermsValidation,
				OnSave = v => CurrentItem.AcceptedConditions = (bool)v,
				IsRequired = true
			};
			// An untitled button item that opens the terms page through C_OpenTerms.
			yield return new SectionItem
			{
				Type = SectionItemType.Button,
				OnTapped = C_OpenTerms
			};
		}

		#endregion

		#region Commands

		public ZaldeniaCommand C_Register { get; private set; }
		public ZaldeniaCommand C_OpenTerms { get; private set; }
		protected ZaldeniaCommand C_Login { get; private set; }

		public string T_FirstName { get; private set; }

		public string T_MiddleName { get; private set; }

		public string T_LastName { get; private set; }

		public string T_FishCardNumber { get; private set; }

		public string T_RepeatPassword { get; private set; }

		public string T_IAcceptTheTerms { get; private set; }

		public string T_Register { get; private set; }

		public string T_OpenTerms { get; private set; }

		public string T_RegisterSuccess_Title { get; private set; }

		public string T_RegisterError_Title { get; private set; }

		public string T_RegisterError_Body { get; private set; }

		public string T_Continue { get; private set; }

		protected override void CreateCommands()
		{
			base.CreateCommands();

			C_Register = new Command(DoRegister, CanDoRegister)
			{
				Text = T_Register
			};
			C_OpenTerms = new Command(DoOpenTerms)
			{
				Text = T_OpenTerms
			};
			C_Login = new Command(DoLogin)
			{
				Text = T_Continue
			};
		}

		/// <summary>
		/// The button only checks that every required item in the first section has been touched
		/// (HasChanges); content is checked later by Validate. If there are no required items, All
		/// returns true.
		/// </summary>
		bool CanDoRegister(object arg) => Sections.First().Items.Where(q => q.IsRequired).All(i => i.HasChanges);

		async void DoRegister(object obj)
		{
			IsLoading = true;
			try
			{
				// Cleared before validating so SetErrorMessage can capture this attempt's first
				// failure instead of keeping an old one.
				ResetErrorMessage();
				if (!Sections.First().Validate(true))
				{
					RaiseDialog(T_RegisterError_Title, ErrorMessage, C_Close);
					return;
				}
				
				// Copies each item's value into CurrentItem. Items without OnSave, such as the
				// header, passwords and button, are skipped by the null-conditional.
				Sections.First().Items.ForEach(i => { i.OnSave?.Invoke(i.Value);});

				// Fields the form does not ask for are filled here: the current UTC time as
				// Birthday and sharing with everyone.
				CurrentItem.Birthday = DateTime.Now.ToUniversalTime();
				CurrentItem.Share = ShareWith.Everyone;
				// The email and password become the user's single login entry.
				CurrentItem.Logins = new[]
				{
                    new Login
                    {
                        UserName = _sEmail.Value as string,
                        Secret = _sPassword.Value as string
                    }
                };

				// A null result means registration failed. On success the dialog offers C_Login,
				// labelled with T_Continue.
				var user = await AuthApiParser.Instance.Register(CurrentItem);
				if (user != null)
				{
					RaiseDialog(T_RegisterSuccess_Title, string.Empty, C_Login);
				}
				else
				{
					RaiseDialog(T_RegisterError_Title, T_RegisterError_Body, C_Close);
				}
			}
			finally
			{
				if (IsLoading)
				{
					IsLoading = false;
				}
			}
		}

		/// <summary>
		/// Signs in with the values still held by the form items. If either is blank or the sign-in
		/// returns false, it falls through to the login screen.
		/// </summary>
		async void DoLogin(object obj)
		{
			if (!string.IsNullOrWhiteSpace(_sEmail.Value as string)
				&& !string.IsNullOrWhiteSpace(_sPassword.Value as string))
			{
				try
				{
					IsLoading = true;
					var result = await AccountController.Instance.Login(_sEmail.Value as string, _sPassword.Value as string, true);
					if (result)
					{
						// Species are fetched before the main screen opens. IsLoading is cleared
						// first because the early return skips the code after the if.
						await SpecieController.Instance.Fetch();
						IsLoading = false;
						Navigate<MainViewModel>();
						return;
					}
				}
				finally
				{
					if (IsLoading)
					{
						IsLoading = false;
					}
				}
			}

            Navigate<LoginViewModel>();
        }

		void DoOpenTerms(object obj)
		{
			// The disclaimer address is passed through HostSetting.Apply before opening.
			InteractionController.OpenUrl(this, HostSetting.Apply("https://www.angler-app.example/disclaimer"), true);
		}

		#endregion
	}
}
