using System.Threading.Tasks;
using Zaldenia.Core.DL.Contracts;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Holds the signed-in account. The first read of CurrentAccount asks GetCurrentAccount for it,
    /// so it is read from the database once the modules are loaded.
    /// </summary>
    public abstract class BaseAccountController<TAccount> where TAccount : class
    {
        private TAccount _currentAccount;

        public TAccount CurrentAccount
        {
            get
            {
                if (_currentAccount == null)
                {
                    GetCurrentAccount();
                }

                return _currentAccount;
            }
            protected set => _currentAccount = value;
        }

        /// <summary>
        /// The database module in use, Modules.Database.
        /// </summary>
        protected IDatabase Database => Modules.Database;

        /// <summary>
        /// Sets CurrentAccount to the stored account, or a new one.
        /// </summary>
        protected abstract void GetCurrentAccount();

        public abstract Task Logout();

        /// <summary>
        /// Stores CurrentAccount, replacing the row with its key.
        /// </summary>
        public Task Save()
        {
            Database.SaveItem(CurrentAccount);
            return Task.CompletedTask;
        }
    }
}
