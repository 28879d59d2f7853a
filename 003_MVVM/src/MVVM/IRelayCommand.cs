/*
 * Declares a command with a parameter-based CanExecute check, an Execute action and a
 * CanExecuteChanged event.
 */
using System;

namespace Groundwork.MVVM
{
    public interface IRelayCommand
    {
        [System.Diagnostics.DebuggerStepThrough]
        bool CanExecute(object parameter);
        void Execute(object parameter);
        event EventHandler CanExecuteChanged;
    }
}
