using System;
using System.Windows;
using System.Windows.Input;

namespace Win11PrivacyFix.ViewModel.Commands
{
    /// <summary>
    /// Command to minimize the application.
    /// </summary>
    public class MinimizeApplicationCommand : ICommand
    {
        /// <summary>
        /// Determines if the command can be executed
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>Always true</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Minimizes the main window
        /// </summary>
        /// <param name="parameter">not used</param>
        public void Execute(object parameter)
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Event to reevaluate the CanExecute thingy.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
