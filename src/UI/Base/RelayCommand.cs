/*
 * ICommand that hands Execute and CanExecute to the given functions; without a canExecute function
 * the command is always enabled.
 */
using System;
using System.Windows.Input;

namespace Plugin.App.UI.Base
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        /// <summary>
        /// Handlers attach to CommandManager.RequerySuggested, so WPF re-queries CanExecute as
        /// input changes; RaiseCanExecuteChanged forces a re-query.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
