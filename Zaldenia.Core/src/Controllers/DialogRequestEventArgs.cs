using System;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// A dialog to show: title, body, one button per command, and for a custom dialog its type and
    /// the object it edits.
    /// </summary>
    public class DialogRequestEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public object CustomDialogType { get; set; }
        public object CustomDialogObject { get; set; }
        public ZaldeniaCommand[] ButtonCommands { get; set; }
    }
}
