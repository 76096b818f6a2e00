// Stand-in for the maker's AbDefault library: the application base class, the command that shows
// the main window, the shop's offer address (on the placeholder base address OfferBaseUrl,
// https://shop.example.com/offer) and the settings view model base.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using AbCommons.Models;
using AbCommons.ViewModels;
using AbLanguage;
using AbLanguage.Model;
using AbLog.Commons;
using AbLog.Commons.Interfaces;
using AbDefault.Model.Pricing.Remote.Enums;

namespace AbDefault
{
    public abstract class AbstractApplication : Application
    {
        public static AppInformation AppInformation { get; private set; }
        public static ILog Log { get; private set; }
        public static LanguageManager Language { get; private set; }

        protected AbstractApplication(AppInformation appInformation)
        {
            AppInformation = appInformation;
            Log = new TraceLog();
            Language = new LanguageManager();
        }
    }
}

namespace AbDefault.Model.Pricing.Remote.Enums
{
    public enum Dialog
    {
        ProFeature
    }
}

namespace AbDefault.Helper
{
    /// <summary>
    /// Stands in for the shop: the offer address is built on a placeholder base address.
    /// </summary>
    public static class DiscountAndUrlHelper
    {
        public const string OfferBaseUrl = "https://shop.example.com/offer";

        public static string GetOfferUrl(AppInformation appInformation)
        {
            return OfferBaseUrl + "?app=" + Uri.EscapeDataString(appInformation.AppName ?? "") + "&id=" + appInformation.AppId
                   + "&promo=" + Uri.EscapeDataString(appInformation.PromoTag ?? "");
        }

        public static string GetOfferUrl(AppInformation appInformation, Dialog dialog)
        {
            return GetOfferUrl(appInformation) + "&dialog=" + dialog;
        }
    }
}

namespace AbDefault.ViewModel.Commands
{
    /// <summary>
    /// Shows, restores and activates the main window.
    /// </summary>
    public class ShowApplicationCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            Window window = Application.Current.MainWindow;
            window.Show();
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Activate();
        }

        public event EventHandler CanExecuteChanged;
    }
}

namespace AbDefault.ViewModel.ViewModels.Settings
{
    /// <summary>
    /// Offers the shipped languages and the selected one; selecting one loads it.
    /// </summary>
    public class SettingsViewModelBase : BaseViewModel
    {
        private readonly LanguageManager _language;

        public SettingsViewModelBase(AppInformation appInformation, BaseSettings settings, ILog log, LanguageManager language, string userEmail)
        {
            _language = language;
        }

        public List<LanguageMeta> Languages => _language.Languages;

        public LanguageMeta SelectedLanguage
        {
            get => _language.CurrentLanguage;
            set
            {
                _language.LoadLanguage(value);
                InvokePropertyChanged(nameof(SelectedLanguage));
            }
        }
    }
}
