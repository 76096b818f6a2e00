/*
 * Settings is a static field set at the start of OnStartup and written back in OnExit, so it is
 * assigned on every path, including a /check run that ends through Shutdown. In check mode the
 * choice waits until WPAntiSpy reports that initialization is done. At exit the activated set is
 * rebuilt from MainViewModel.Instance, the view model that ShowMainWindow creates.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using AbCommons.Models;
using Win11PrivacyFix.Helper;
using Win11PrivacyFix.Model;
using Win11PrivacyFix.ViewModel.ViewModels;
using WinPrivacyFixLibrary;

namespace Win11PrivacyFix
{
    /// <summary>
    /// Start class: loads the settings and the language, opens the main window (with "/check" only
    /// when an activated feature is no longer set), keeps the set features and saves the settings at exit.
    /// </summary>
    public partial class App : AbDefault.AbstractApplication
    {
        public static AppSettings Settings;

        public App() : base(new AppInformation { AppName = Assembly.GetExecutingAssembly().GetName().Name })
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), AppInformation.AppName, "settings.json");
            Settings = File.Exists(path) ? AppSettings.Load(path) : new AppSettings(path);
            Language.LoadLanguage(Language.CurrentLanguage);
            if (!e.Args.Contains("/check"))
            {
                ShowMainWindow();
                return;
            }
            var antispy = new WPAntiSpy();
            // Dispatcher.Invoke moves the choice onto the UI thread, where WPF windows must be
            // created and Shutdown must be called.
            antispy.InitializationDone += (sender, args) => Dispatcher.Invoke(() =>
            {
                // Any is false for an empty activatedFeatures, so a check run with nothing
                // recorded exits. One recorded feature whose action reports anything but Set is
                // enough to open the window.
                if (antispy.ActionObjects.Any(a => Settings.activatedFeatures.Contains(a.Feature) && a.IsSet().status != WPState.StatusType.Set))
                {
                    ShowMainWindow();
                }
                else
                {
                    Shutdown();
                }
            });
        }

        private void ShowMainWindow()
        {
            MainWindow = new View.MainWindow { DataContext = new MainViewModel() };
            CommandHelper.ShowApplication.Execute(null);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            MainViewModel viewModel = MainViewModel.Instance;
            // Without an initialized view model, the set loaded at startup is saved unchanged.
            // This is what keeps it through a /check run that exits without a window.
            if (viewModel != null && viewModel.CategoriesInitialized)
            {
                Settings.activatedFeatures = new HashSet<WPAntiSpy.Feature>(viewModel.Categories.SelectMany(c => c.CategoryItems)
                    .Where(i => i.ActionObject.IsSet().status == WPState.StatusType.Set).Select(i => i.ActionObject.Feature));
            }
            Settings.Save();
            base.OnExit(e);
        }
    }
}
