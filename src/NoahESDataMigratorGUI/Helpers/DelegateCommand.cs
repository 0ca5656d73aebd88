/*
 * Adapts a parameterless Action to WPF's ICommand so view models can bind controls to methods,
 * with optional predicates deciding availability; a missing predicate means the command is
 * available.
 */
using System;
using System.Windows.Input;

namespace NoahESDataMigratorGUI.Helpers
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _callback;
        private readonly Func<object, bool> _canExecuteCallback;
        private readonly Func<object, bool> _canExecuteChangedCallback;

        public DelegateCommand(Action callback, Func<object, bool> canExecuteCallback = null, Func<object, bool> canExecuteChangedCallback = null)
        {
            _callback = callback;
            _canExecuteCallback = canExecuteCallback;
            _canExecuteChangedCallback = canExecuteChangedCallback;
        }

        public bool CanExecute(object parameter)
        {
            if (_canExecuteCallback == null)
            {
                return true;
            }

            return _canExecuteCallback(parameter);
        }

        /// <summary>
        /// Uses the same fallback as CanExecute, returning true when no callback was supplied; it
        /// is an ordinary query, unrelated to the ICommand event below.
        /// </summary>
        public bool CanExecuteChanged(object parameter)
        {
            if (_canExecuteChangedCallback == null)
            {
                return true;
            }

            return _canExecuteChangedCallback(parameter);
        }

        /// <summary>
        /// The command parameter reaches only the predicates; the action is invoked with no
        /// arguments, and a null action makes this a no-op.
        /// </summary>
        public void Execute(object parameter)
        {
            _callback?.Invoke();
        }

        /// <summary>
        /// Added handlers are dropped, so this command never notifies bound controls that
        /// availability has changed.
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            add
            {
                // not used
            }
            remove
            {
                // not used
            }
        }
    }
}
