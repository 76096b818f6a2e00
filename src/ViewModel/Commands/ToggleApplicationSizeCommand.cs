using System;
using System.Windows;
using System.Windows.Input;

namespace Win11PrivacyFix.ViewModel.Commands
{
    /// <summary>
    /// Command to switch the application between maximized and normal size.
    /// </summary>
    public class ToggleApplicationSizeCommand : ICommand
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
        /// Maximizes the main window, or restores it when it is maximized
        /// </summary>
        /// <param name="parameter">not used</param>
        public void Execute(object parameter)
        {
            Window window = Application.Current.MainWindow;
            window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        /// <summary>
        /// Event to reevaluate the CanExecute thingy.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
