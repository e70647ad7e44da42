using System;
using System.Windows.Input;

namespace Zaldenia.Core.Commands
{
    /// <summary>
    /// A command with a label. CanExecute re-checks the predicate and raises CanExecuteChanged when
    /// its answer changed, so view models call it to refresh the views bound to the command.
    /// </summary>
    public class ZaldeniaCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;
        private bool _lastCanExecute = true;

        public ZaldeniaCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public string Text { get; set; }

        public bool CanExecute(object parameter = null)
        {
            var canExecute = _canExecute?.Invoke(parameter) ?? true;

            if (canExecute != _lastCanExecute)
            {
                _lastCanExecute = canExecute;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }

            return canExecute;
        }

        public void Execute(object parameter = null)
        {
            _execute?.Invoke(parameter);
        }

        public void Execute<T>(T parameter)
        {
            Execute((object)parameter);
        }
    }
}
