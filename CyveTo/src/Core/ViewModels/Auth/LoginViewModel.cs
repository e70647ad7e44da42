/*
 * Drives the sign-in screen: it yields the form rows, binding the sign-in, forgot-password and
 * register commands to them, and on sign-in reads the typed email and password back from the kept
 * row references. A successful sign-in loads the species list before moving to the main screen; a
 * refused one raises an error dialog. IsLoading stays set for the whole attempt.
 */
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.ViewModels.Common;
using System.Collections.Generic;

namespace CyveTo.Core.ViewModels.Auth
{
    /// <summary>
    /// Sign-in form: email and password rows, a forgot-password link, the sign-in button and a
    /// register link.
    /// </summary>
    public class LoginViewModel : AppViewModel
    {
        SectionItem _sEmail;
        SectionItem _sPassword;

        public LoginViewModel()
        {
            IsCacheable = false;
        }

        [Translate("Common_Email")]
        public string T_Email { get; private set; }

        [Translate("Common_Password")]
        public string T_Password { get; private set; }

        public string T_Login { get; private set; }
        public string T_ForgotPassword { get; private set; }
        public string T_Register { get; private set; }
        public string T_LoginError_Title { get; private set; }
        public string T_LoginError_Body { get; private set; }

        #region SectionItemology

        protected override IEnumerable<SectionItem> CreateSectionItems()
        {
            // Assigned inside the iterator, so _sEmail and _sPassword stay null until a consumer
            // has enumerated this far; DoLogin depends on that having happened.
            yield return _sEmail = new SectionItem
            {
                Type = SectionItemType.Custom2,
                KeyboardType = KeyboardType.Email,
                Placeholder = T_Email
            };
            yield return _sPassword = new SectionItem
            {
                Type = SectionItemType.Custom3,
                KeyboardType = KeyboardType.Password,
                Placeholder = T_Password
            };
            yield return new SectionItem
            {
                Type = SectionItemType.Button,
                OnTapped = C_ForgotPassword
            };
            yield return new SectionItem
            {
                Type = SectionItemType.Custom,
                CustomType = CustomSectionItemType.GreenButton,
                OnTapped = C_Login
            };
            yield return new SectionItem
            {
                Type = SectionItemType.Html,
                Value = Utils.GenerateHtml("AboutTemplate.html", string.Empty, T_Register, true),
                OnTapped = C_Register
            };
        }

        #endregion

        #region Commands

        public ZaldeniaCommand C_Login { get; private set; }
        public ZaldeniaCommand C_ForgotPassword { get; private set; }
        public ZaldeniaCommand C_Register { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_Login = new Command(DoLogin) { Text = T_Login };
            // The URL passes through HostSetting.Apply, so a CYVETO_HOST value redirects the link
            // to that host while its path stays.
            C_ForgotPassword = new Command(p => InteractionController.OpenUrl(this, HostSetting.Apply(Constants.ForgotPasswordUrl), true)) { Text = T_ForgotPassword };
            C_Register = new Command(p => Navigate<RegisterViewModel>());
        }

        /// <summary>
        /// Signs in and keeps the credentials, loads the species and opens the home screen; a
        /// failed sign-in shows a dialog.
        /// </summary>
        async void DoLogin(object obj)
        {
            try
            {
                IsLoading = true;
                // Value as string gives null when a row holds no text or a non-string value, and
                // Login receives that null as is.
                if (await AccountController.Instance.Login(_sEmail.Value as string, _sPassword.Value as string, true))
                {
                    // Fetch is awaited before navigating, so the main screen opens after the
                    // species refresh; a failed page only keeps the old cache, and navigation
                    // still follows.
                    await SpecieController.Instance.Fetch();
                    // Cleared before Navigate, so the finally block has nothing left to do on
                    // success.
                    IsLoading = false;
                    Navigate<MainViewModel>();
                    return;
                }

                IsLoading = false;
                RaiseDialog(T_LoginError_Title, T_LoginError_Body, C_Close);
            }
            finally
            {
                // Still true only when Login or Fetch threw; the flag is cleared and the exception
                // then still leaves this async void method.
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        #endregion
    }
}
