/*
 * Lets a view model expose a shared follow helper and its follow-toggle command.
 */
using Zaldenia.Core.Commands;
using CyveTo.Core.BL.Helpers;

namespace CyveTo.Core.BL.Contracts
{
    public interface IUsesFollowHelper
    {
        FollowHelper FollowHelper { get; set; }
        ZaldeniaCommand C_ToggleFollow { get; set; }
    }
}
