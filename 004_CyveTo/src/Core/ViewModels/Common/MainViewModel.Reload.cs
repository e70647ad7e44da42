using System.Threading.Tasks;

namespace CyveTo.Core.ViewModels.Common
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Back on the feed after a capture was stored, changed or deleted (the account's
        /// UpdatedCaptures flag), the feed is loaded again from page 1.
        /// </summary>
        public override async Task Reload()
        {
            if (!Account.UpdatedCaptures)
                return;

            Account.UpdatedCaptures = false;
            Account.Save();
            await LoadCaptures();
        }
    }
}
