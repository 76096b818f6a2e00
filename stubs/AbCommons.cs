// Stand-in for the maker's AbCommons library: base view model, relay command, settings file,
// app information and two small helpers. Written from the app's calls only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Newtonsoft.Json;

namespace AbCommons.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it changed.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            InvokePropertyChanged(propertyName);
        }
    }
}

namespace AbCommons.Commands
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}

namespace AbCommons.Models
{
    public class AppInformation
    {
        public int AppId { get; set; }
        public string AppName { get; set; }
        public string PromoTag { get; set; }
    }

    /// <summary>
    /// Settings kept as JSON in the file they were made with or loaded from.
    /// </summary>
    public class BaseSettings
    {
        [JsonIgnore]
        private string _filePath;

        public BaseSettings()
        {
        }

        public BaseSettings(string path)
        {
            _filePath = path;
        }

        public static T Load<T>(string filePath) where T : BaseSettings, new()
        {
            T settings = JsonConvert.DeserializeObject<T>(File.ReadAllText(filePath)) ?? new T();
            settings._filePath = filePath;
            return settings;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filePath)));
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}

namespace AbCommons.Helper
{
    public static class InternetHelper
    {
        public static void OpenUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }

    public static class ApplicationPathHelper
    {
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }
}
