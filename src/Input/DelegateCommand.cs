using System;
using System.Windows.Input;

namespace Autodesk.UI.Windows.Input
{
    /// <summary>
    /// A command used to implement most UI commands.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object>    _execute;

        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // execute is required, while canExecute may be null.
            _execute    = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        #region ICommand Members

        /// <summary>
        /// Called by WPF to see if the command can be executed.
        /// </summary>
        /// <param name="parameter">
        /// Passed to the can-execute predicate.
        /// </param>
        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled.
            if ( _canExecute == null )
            {
                return true;
            }

            return _canExecute(parameter);
        }

        /// <summary>
        /// Called by WPF to execute the command.
        /// </summary>
        /// <param name="parameter">
        /// Passed to the execute action.
        /// </param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Called from ViewModel objects to trigger CanExecute to be re-evaluated by the WPF command system.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // The event is raised only from here, not through CommandManager.RequerySuggested.
            // Callers must call this whenever the predicate's inputs change.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the result of CanExecute may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion
    }
}
