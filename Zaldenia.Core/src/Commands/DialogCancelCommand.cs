using System;

namespace Zaldenia.Core.Commands
{
    /// <summary>
    /// The button of a dialog that closes it; the dialog shows it as its cancel button.
    /// </summary>
    public class DialogCancelCommand : ZaldeniaCommand
    {
        public DialogCancelCommand()
            : base(null)
        {
        }

        public DialogCancelCommand(Action<object> execute)
            : base(execute)
        {
        }
    }
}
