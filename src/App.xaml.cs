using System.IO;
using System.Reflection;
using System.Windows;
using AbCommons.Models;
using Win11PrivacyFix.Model;
using Win11PrivacyFix.ViewModel.ViewModels;

namespace Win11PrivacyFix
{
    /// <summary>
    /// Start class: loads the settings and the language, opens the main window, saves the settings at exit.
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
            MainWindow = new View.MainWindow { DataContext = new MainViewModel() };
            MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Settings.Save();
            base.OnExit(e);
        }
    }
}
