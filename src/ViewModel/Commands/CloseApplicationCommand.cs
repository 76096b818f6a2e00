using System;
using System.Windows;
using System.Windows.Input;

namespace Win11PrivacyFix.ViewModel.Commands
{
    /// <summary>
    /// Command to close the application.
    /// </summary>
    public class CloseApplicationCommand : ICommand
    {
        /// <summary>
        /// Determines if the command can be executed
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>Always true</returns>
        public bool CanExecute(object parameter)
        {
            // The result never changes, so CanExecuteChanged is never raised.
            return true;
        }

        /// <summary>
        /// Closes the application
        /// </summary>
        /// <param name="parameter">not used</param>
        public void Execute(object parameter)
        {
            // Goes through the normal WPF shutdown and ends the process with exit code 0.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Event to reevaluate the CanExecute thingy.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
