using System;
using Zaldenia.Core.Commands;

namespace CyveTo.Core.Commands
{
    /// <summary>
    /// The app's command; callers re-check canExecute by calling CanExecute.
    /// </summary>
    public class Command : ZaldeniaCommand
    {
        public Command(Action<object> execute)
            : base(execute)
        {
        }

        public Command(Action<object> execute, Func<object, bool> canExecute)
            : base(execute, canExecute)
        {
        }
    }
}
