/*
 * Implements ICommand with the two delegates passed at construction, one for running the command
 * and one for its enabled check. A null predicate means the command is always enabled. The command
 * never raises enablement changes itself: subscribers are forwarded to WPF's
 * CommandManager.RequerySuggested, which prompts bound controls to call CanExecute again.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Galritra.Utils.Commands
{
    public class RelayCommand<T> : ICommand
    {
        #region Fields
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;
        #endregion // Fields

        #region Constructors
        public RelayCommand(Action<object> execute)
            : this(null, execute)
        {
        }

        /// <summary>
        /// Throwing on a null execute delegate means Execute never invokes null. canExecute may be
        /// null.
        /// </summary>
        public RelayCommand(Predicate<object> canExecute, Action<object> execute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members
        public event EventHandler CanExecuteChanged
        {
            // Handlers subscribe to the static RequerySuggested event directly, so they are
            // re-asked whenever WPF suggests a requery, for example after input or focus changes.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // The parameter is passed through as object. No CanExecute check is made here.
            _execute(parameter);
        }

        #endregion // ICommand Members
    }
}
