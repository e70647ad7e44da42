/*
 * Hands dialog requests from shared code to whichever handler subscribes to OnDialogRequest. Each
 * call bundles the title, body, optional custom dialog type and object, and button commands into
 * one DialogRequestEventArgs.
 */
using System;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Passes dialog requests from shared code to whichever screen shows them.
    /// </summary>
    public static class DialogController
    {
        /// <summary>
        /// With no subscriber, a request is dropped, since the invoke below is null-conditional.
        /// </summary>
        public static event EventHandler<DialogRequestEventArgs> OnDialogRequest;

        public static void RaiseDialog(string title, string body, params ZaldeniaCommand[] commands)
        {
            // A plain dialog passes null for both custom fields.
            RaiseDialog(title, body, null, null, commands);
        }

        public static void RaiseDialog(string title, string body, object customDialogType, object customDialogObject, params ZaldeniaCommand[] commands)
        {
            // The sender is null because the controller is static.
            OnDialogRequest?.Invoke(null, new DialogRequestEventArgs
            {
                Title = title,
                Body = body,
                CustomDialogType = customDialogType,
                CustomDialogObject = customDialogObject,
                ButtonCommands = commands
            });
        }
    }
}
