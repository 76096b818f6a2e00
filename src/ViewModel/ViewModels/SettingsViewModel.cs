/*
 * Settings tab view model that hands the app information, settings store, log, language service
 * and registered user email to SettingsViewModelBase and adds one option for background watching.
 * The option's setter registers or unregisters a task through TaskHelper, updates the bound field
 * with change notification, and writes the value back into App.Settings.
 */
using AbCommons.ViewModels;
using AbDefault.ViewModel.ViewModels.Settings;
using AbLanguage;
using AbLog.Commons.Interfaces;
using AbRegistration;
using AbLanguage.Model;
using Win11PrivacyFix.Helper;

namespace Win11PrivacyFix.ViewModel.ViewModels
{
    /// <summary>
    /// Viewmodel for "Settings"-Tab
    /// </summary>
    public class SettingsViewModel : SettingsViewModelBase
    {
        #region Fields

        private bool _backgroundWatcher;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the viewmodel of the settings tab
        /// </summary>
        public SettingsViewModel() :
                base(
                    appInformation: AbDefault.AbstractApplication.AppInformation,
                    settings: App.Settings,
                    log:        AbDefault.AbstractApplication.Log,
                    language:   AbDefault.AbstractApplication.Language,
                    userEmail:  AbRegistrationFacade.GetUserEmail()
                   )
        {
            // Falls back to false when App.Settings is null, so the switch starts off.
            _backgroundWatcher = App.Settings?.BackgroundWatcher ?? false;
        }

        #endregion

        #region properties

        /// <summary>
        /// True if background observation shall be done
        /// </summary>
        public bool BackgroundWatcher
        {
            get { return _backgroundWatcher; }
            set
            {
                // Registration or unregistration runs on every assignment, including an unchanged
                // value, and happens before the field and App.Settings are updated.
                if (value == true)
                {
                    TaskHelper.registerTask();
                } else
                {
                    TaskHelper.unregisterTask();
                }
                SetProperty(ref _backgroundWatcher, value);
                // Copies the field, which equals value once SetProperty has run.
                App.Settings.BackgroundWatcher = _backgroundWatcher;
            }
        }
        #endregion
    }
}
