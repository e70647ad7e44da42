/*
 * Manages the signed-in account. A session is restored from an encrypted stored token, then from
 * stored credentials when the token is missing or expired, and otherwise the user signs in against
 * the auth API. A successful sign-in writes the email and token to the account record in the local
 * database. It also writes the token, and optionally the credentials, through
 * SecureStorageController. Logout undoes this: it clears both stored entries, resets the account
 * and starts removal of cached capture, user and species images.
 */
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.DAL;
using CyveTo.Core.SAL;

namespace CyveTo.Core.Controllers
{
    public class AccountController : BaseAccountController<Account>
    {
        public static readonly AccountController Instance = new AccountController();

        private AccountController() { }

        /// <summary>
        /// Only one account is kept. The first database row is used, and when there is none an
        /// unsaved empty Account takes its place, so CurrentAccount is not null after this runs.
        /// </summary>
        protected override void GetCurrentAccount() => CurrentAccount = Database.GetItems<Account>().FirstOrDefault() ?? new Account();

        /// <summary>
        /// The token is tried first and the credentials second. An expired or unreadable token
        /// falls through to RefreshToken rather than failing.
        /// </summary>
        public async Task<bool> Login()
        {
            var token = await SecureStorageController.Instance.Get<BaseToken>(Constants.TokenKey);

            if (token != null && !token.IsExpired)
            {
                CurrentAccount.Token = token;
                Debug.WriteLine("Authtoken loaded");
                return CurrentAccount.IsLoggedIn;
            }

            return await RefreshToken();
        }

        /// <summary>
        /// With no stored credentials no network call is made, and the result is whatever the
        /// current account already reports.
        /// </summary>
        public async Task<bool> RefreshToken()
        {
            var credentials = await SecureStorageController.Instance.Get<LoginCredentials>(Constants.CredentialsKey);

            if (credentials != null)
                return await Login(credentials.Email, credentials.Password);

            return CurrentAccount.IsLoggedIn;
        }

        public async Task<bool> Login(string email, string password, bool saveCredentials = false)
        {
            var loggedIn = await AuthApiParser.Instance.Login(email, password);
            // A null API response and a token without a user both count as failed logins; in
            // either case nothing is saved or changed.
            if (loggedIn == null) 
                return false;

            var token = loggedIn.GetBaseToken();
            if (token.User == null) 
                return false;

            CurrentAccount.Email = email;
            CurrentAccount.Token = token;
            CurrentAccount.Save();
            Debug.WriteLine("Authtoken received");

            // When saveCredentials is false, credentials saved by an earlier login are left
            // untouched, so RefreshToken can still use them.
            if (saveCredentials)
            {
                await SecureStorageController.Instance.Save(Constants.CredentialsKey, new LoginCredentials()
                {
                    Email = email,
                    Password = password
                });
            }

            await SecureStorageController.Instance.Save(Constants.TokenKey, token);

            return true;
        }

        /// <summary>
        /// Each DeleteAllImages call returns after starting a background task, so Logout can finish
        /// before the cached files are gone.
        /// </summary>
        public override async Task Logout()
        {
            await SecureStorageController.Instance.Clear(Constants.CredentialsKey);
            await SecureStorageController.Instance.Clear(Constants.TokenKey);
            CurrentAccount.Reset();
            SpecieController.Instance.DeleteAllImages();
            UserController.Instance.DeleteAllImages();
            CaptureController.Instance.DeleteAllImages();
            AppData.ResetRightMenuViewModel();
            AppData.ClearCache();
        }

        /// <summary>
        /// Keeps stored credentials in step with a changed email, so a later RefreshToken logs in
        /// with the new address. Returns false when no credentials were stored.
        /// </summary>
        public async Task<bool> UpdateEmail(string email)
        {
            var credentials = await SecureStorageController.Instance.Get<LoginCredentials>(Constants.CredentialsKey);

            if (credentials == null)
                return false;

            credentials.Email = email;
            return await SecureStorageController.Instance.Save(Constants.CredentialsKey, credentials);
        }

        public async Task RateApp()
        {
            // Rated is set before the dialog is shown and is saved right away, so the prompt
            // appears at most once whatever the user answers.
            if (!CurrentAccount.Rated)
            {
                CurrentAccount.Rated = true;
                DialogController.RaiseDialog("Common_RateDialog_Title".BaseTranslate(),
                    "Common_RateDialog_Body".BaseTranslate(),
                    new ZaldeniaCommand(p => InteractionController.RateThisApp(this, false))
                    {
                        Text = "Common_Yes".BaseTranslate()
                    },
                    new DialogCancelCommand()
                    {
                        Text = "Common_No".BaseTranslate()
                    });

                await Save();
            }
        }
    }
}
