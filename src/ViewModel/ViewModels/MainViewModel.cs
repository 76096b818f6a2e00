/*
 * Drives the main window. After checking the OS build, it either raises one of two restriction
 * flags or creates a WPAntiSpy instance; when that instance signals InitializationDone, its action
 * objects are grouped into Category entries holding CategoryItem children. Item state changes,
 * one-click preset runs and language switches recompute the share of default features that are
 * set, which feeds ProgressBarPercent and, through its setter, DataProtectionText. The one-click
 * presets walk every action object and switch it on or off against a chosen feature list, then
 * refresh the list and the progress, while overlay flags gate which commands can run.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Win11PrivacyFix.Helper;
using Win11PrivacyFix.Model;
using WinPrivacyFixLibrary;

namespace Win11PrivacyFix.ViewModel.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Created only on builds 22000 or newer; on older builds it stays null because the
        /// constructor returns before that branch.
        /// </summary>
        WPAntiSpy antispy;
        /// <summary>
        /// Assigned first thing in the constructor, so it points to the most recently constructed
        /// instance.
        /// </summary>
        public static MainViewModel Instance;

        #region ProFeature

        private bool _showProFeatureWarning;

        public bool ShowProFeatureWarning
        {
            get { return _showProFeatureWarning; }
            set
            {
                _showProFeatureWarning = value;
                InvokePropertyChanged(nameof(ShowProFeatureWarning));
            }
        }

        #endregion

        #region Restrictions

        /// <summary>
        /// Plain auto-properties without change notification; in this class they are set only in
        /// the constructor.
        /// </summary>
        public bool ShowWindowsLowerThanWin10Window { get; set; }

        public bool ShowWindows10RestrictionWindow { get; set; }
        /// <summary>
        /// Serves as the CanExecute predicate of SettingsClickCommand: settings stay disabled while
        /// a restriction window, the one-click overlay or the pro feature warning is shown, e.g.
        /// OneClickOverlayVisible true gives false.
        /// </summary>
        public bool IsSettingsButtonClickable(object o)
        {
            if (this.ShowWindowsLowerThanWin10Window || this.ShowWindows10RestrictionWindow || this.OneClickOverlayVisible || this.ShowProFeatureWarning)
            {
                return false;
            }
            return true;
        }

        #endregion

        private bool _categoriesInitialized;
        public bool CategoriesInitialized
        {
            get { return _categoriesInitialized; }
            set
            {
                _categoriesInitialized = value;
                InvokePropertyChanged(nameof(CategoriesInitialized));
            }
        }

        /// <summary>
        /// Starts empty and is filled in place once initialization completes; the setter replaces
        /// the whole collection and notifies.
        /// </summary>
        private ObservableCollection<Category> _categories = new ObservableCollection<Category>();
        public ObservableCollection<Category> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                InvokePropertyChanged(nameof(Categories));
            }
        }

        private int _progressBarPercent;
        public int ProgressBarPercent
        {
            get => _progressBarPercent;
            set
            {
                _progressBarPercent = value;
                InvokePropertyChanged(nameof(ProgressBarPercent));
                // Every assignment, even one with an unchanged value, rebuilds DataProtectionText
                // so the sentence always matches the percentage.
                UpdateDataProtectionText();
            }
        }



        private string _dataProtectionText = "";

        public string DataProtectionText
        {
            get => _dataProtectionText;
            set
            {
                _dataProtectionText = value;
                InvokePropertyChanged(nameof(DataProtectionText));
            }
        }



        #region Settings
        private bool _settingsVisible;
        public bool SettingsVisible
        {
            get => _settingsVisible;
            set
            {
                _settingsVisible = value;
                InvokePropertyChanged(nameof(SettingsVisible));
            }
        }
        #endregion

        #region OneClick

        private bool _oneClickOverlayVisible;
        public bool OneClickOverlayVisible
        {
            get => _oneClickOverlayVisible;
            set
            {
                _oneClickOverlayVisible = value;
                InvokePropertyChanged(nameof(OneClickOverlayVisible));
            }
        }
        #endregion



        #region Commands
        public RelayCommand OneClickCancelCommand { get; set; }
        public RelayCommand OneClickOption1Command { get; set; }
        public RelayCommand OneClickOption2Command { get; set; }
        public RelayCommand OneClickOption3Command { get; set; }
        public RelayCommand SettingsClickCommand { get; set; }
        public RelayCommand ShowOneClickCommand { get; set; }
        public RelayCommand LoadBuyingScrrenWin10PrivacyFixCommand { get; set; }
        public RelayCommand LoadBuyingScrrenWin11PrivacyFixCommand { get; set; }
        public RelayCommand ExitApplicationCommand { get; set; }
        public RelayCommand HideProFeatureWarningCommand { get; set; }
        #endregion



        public MainViewModel()
        {
            Instance = this;

            OneClickCancelCommand = new RelayCommand(OneClickCancel);
            SettingsClickCommand = new RelayCommand(SettingsClicked, IsSettingsButtonClickable);
            // Disabled while the overlay is already open, matching the guard inside ShowOneClick.
            ShowOneClickCommand = new RelayCommand(ShowOneClick, (e) =>
            {
                if (this.OneClickOverlayVisible)
                {
                    return false;
                }
                return true;

            });
            OneClickOption1Command = new RelayCommand(OneClickOption1Clicked);
            OneClickOption2Command = new RelayCommand(OneClickOption2Clicked);
            OneClickOption3Command = new RelayCommand(OneClickOption3Clicked);
            HideProFeatureWarningCommand = new RelayCommand(HideProFeature);

            // Opens the offer for another application, identified by the AppId, name and promo tag
            // given here, then ends the process with exit code 0 without going through WPF
            // shutdown.
            LoadBuyingScrrenWin10PrivacyFixCommand = new RelayCommand(e =>
            {
                AbCommons.Helper.InternetHelper.OpenUrl(AbDefault.Helper.DiscountAndUrlHelper.GetOfferUrl(new AbCommons.Models.AppInformation() { AppId = 62, AppName = "Win10PrivacyFix", PromoTag = "WPF-W" }));
                Environment.Exit(0);
            });
            // Opens the offer page for this application with the ProFeature dialog and hides the
            // warning, leaving the app running.
            LoadBuyingScrrenWin11PrivacyFixCommand = new RelayCommand(e =>
            {
                AbCommons.Helper.InternetHelper.OpenUrl(AbDefault.Helper.DiscountAndUrlHelper.GetOfferUrl(AbDefault.AbstractApplication.AppInformation, AbDefault.Model.Pricing.Remote.Enums.Dialog.ProFeature));
                this.ShowProFeatureWarning = false;
            });
            ExitApplicationCommand = new RelayCommand(e =>
            {
                Environment.Exit(0);
            });


            // Build gate: below 14393 sets ShowWindowsLowerThanWin10Window, 14393 to 21999 sets
            // ShowWindows10RestrictionWindow, and both return before antispy is created, so no
            // categories are loaded on those builds; e.g. build 19045 takes the second branch.
            if (OSVersionInfo.BuildVersion < 14393)
            {
                ShowWindowsLowerThanWin10Window = true;
                return;
            }
            else if (OSVersionInfo.BuildVersion < 22000)
            {
                ShowWindows10RestrictionWindow = true;
                return;
            }
            else
            {
                antispy = new WPAntiSpy();
                // Everything below runs when WPAntiSpy reports that its action objects are ready;
                // the handler is attached right after construction.
                antispy.InitializationDone += (sender, args) =>
                {
                    // Building runs through the application dispatcher so Categories, which the
                    // view observes, is changed on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Groups action objects by category; a category's list is created on its
                        // first object, e.g. objects in categories A, B, A give A with the first
                        // and third, B with the second.
                        var grouped = new Dictionary<ActionObject.CategoryType, List<ActionObject>>();
                        foreach (ActionObject actionObject in antispy.ActionObjects)
                        {
                            if (grouped.ContainsKey(actionObject.Category))
                            {
                                grouped[actionObject.Category].Add(actionObject);
                            }
                            else
                            {
                                grouped.Add(actionObject.Category, new List<ActionObject>());
                                grouped[actionObject.Category].Add(actionObject);
                            }
                        }


                        foreach (KeyValuePair<ActionObject.CategoryType, List<ActionObject>> item in grouped)
                        {
                            // The title comes from the application resource key built from the
                            // enum name; FindResource throws if the key is missing, and the cast
                            // fails if the resource is not a string.
                            Category category = new Category(item.Key, (string)Application.Current.FindResource("WinPrivacyFix.CategoryTitle." + item.Key.ToString()));
                            ObservableCollection<CategoryItem> collection = new ObservableCollection<CategoryItem>();
                            foreach (ActionObject t in item.Value)
                            {
                                // Version filter: a zero bound means no limit, the maximum is
                                // exclusive and the minimum inclusive, and an action with both
                                // bounds non-zero is never listed. E.g. Min 0, Max 22621: build
                                // 22000 is listed, build 22621 is not; Min 22000, Max 22621:
                                // hidden on every build.
                                if (((t.MaxWindowsVersion == 0 || OSVersionInfo.BuildVersion < t.MaxWindowsVersion) && (t.MinWindowsVersion == 0 || OSVersionInfo.BuildVersion >= t.MinWindowsVersion)) && (t.MinWindowsVersion == 0 || t.MaxWindowsVersion == 0))
                                {
                                    CategoryItem categoryItem = new CategoryItem(t);
                                    // Any toggle of a single item recomputes the overall
                                    // percentage.
                                    categoryItem.StateChangedEvent += (a, e) =>
                                    {
                                        UpdateProgress();
                                    };
                                    collection.Add(categoryItem);
                                }

                            }
                            category.CategoryItems = collection;
                            Categories.Add(category);
                        }
                        // Raised only after every category has been added.
                        CategoriesInitialized = true;
                    });
                    // Runs after the dispatcher call returns, so the percentage is computed over
                    // the fully built list.
                    UpdateProgress();
                    InvokePropertyChanged(nameof(Categories));

                    // On the first start the one-click overlay opens automatically and the flag is
                    // cleared so later starts skip it.
                    if (App.Settings.IsFirstStart)
                    {
                        OneClickOverlayVisible = true;
                        App.Settings.IsFirstStart = false;
                    }

                    // After a language switch, titles, item texts and the percentage sentence are
                    // re-read from the new resources; the subscription is made once, when
                    // initialization completes.
                    AbDefault.AbstractApplication.Language.LanguageChanged += delegate (AbLanguage.Model.LanguageMeta l)
                    {
                        UpdateList();
                        UpdateDataProtectionText();
                    };
                };
            }
        }

        private void HideProFeature(object o)
        {
            ShowProFeatureWarning = false;
        }

        /// <summary>
        /// Builds the sentence under the progress bar from three resource strings: below 100 it is
        /// description1, a space, the number, " % " and description2, e.g. 78 gives
        /// "&lt;description1&gt; 78 % &lt;description2&gt;"; at 100 or above only description3 is
        /// used.
        /// </summary>
        private void UpdateDataProtectionText()
        {
            if (_progressBarPercent < 100)
            {
                DataProtectionText = (string)Application.Current.FindResource("WindowsPrivacy.percentDescription1") + " " + _progressBarPercent + " % " + (string)Application.Current.FindResource("WindowsPrivacy.percentDescription2");
            }
            else
            {
                DataProtectionText = (string)Application.Current.FindResource("WindowsPrivacy.percentDescription3");
            }
        }

        /// <summary>
        /// Percentage of default features already set: only action objects whose Feature is in
        /// DefaultFeatures and whose build range includes the current build are counted, and each
        /// counts once because the inner loop breaks at the first match. Example: 9 counted, 7 with
        /// status Set gives round(100 / 9 * 7) = round(77.8) = 78.
        /// </summary>
        private void UpdateProgress()
        {
            double totalActions = 0.0;
            double handeldActions = 0.0;
            foreach (ActionObject i in antispy.ActionObjects)
            {
                foreach (WPAntiSpy.Feature item in antispy.DefaultFeatures)
                {
                    if (i.Feature.Equals(item))
                    {
                        // The four alternatives cover both bounds set, neither, only a maximum and
                        // only a minimum; here both ends are inclusive and zero means no limit,
                        // e.g. Min 0, Max 22621 still counts on build 22621.
                        if ((i.MaxWindowsVersion != 0 && OSVersionInfo.BuildVersion <= i.MaxWindowsVersion && i.MinWindowsVersion != 0 && OSVersionInfo.BuildVersion >= i.MinWindowsVersion) || (i.MinWindowsVersion == 0 && i.MaxWindowsVersion == 0) || (i.MaxWindowsVersion != 0 && OSVersionInfo.BuildVersion <= i.MaxWindowsVersion && i.MinWindowsVersion == 0) || (i.MinWindowsVersion != 0 && OSVersionInfo.BuildVersion >= i.MinWindowsVersion && i.MaxWindowsVersion == 0))
                        {
                            if (i.IsSet().status == WPState.StatusType.Set)
                            {
                                handeldActions++;
                            }
                            totalActions++;
                        }
                        break;
                    }
                }
            }
            // Math.Round uses banker's rounding by default, so 8 counted with 1 set gives exactly
            // 12.5, which becomes 12; assigning the property also refreshes DataProtectionText.
            ProgressBarPercent = (int)Math.Round(100.0 / totalActions * handeldActions);
        }

        #region Settings

        /// <summary>
        /// Toggles the settings pane; the command only reaches this while IsSettingsButtonClickable
        /// returns true.
        /// </summary>
        private void SettingsClicked(object o)
        {
            if (SettingsVisible)
            {
                SettingsVisible = false;
            }
            else
            {
                SettingsVisible = true;
            }
        }

        #endregion

        #region OneClick

        private void OneClickCancel(object o)
        {
            OneClickOverlayVisible = false;
        }

        /// <summary>
        /// Opens the overlay only if it is hidden; the command's CanExecute blocks the same case.
        /// </summary>
        private void ShowOneClick(object o)
        {
            if (!OneClickOverlayVisible)
            {
                OneClickOverlayVisible = true;
            }

        }

        /// <summary>
        /// Each option button applies its preset and then closes the overlay: 1 uses
        /// ParanoidFeatures, 2 DefaultFeatures, 3 WindowsDefault.
        /// </summary>
        private void OneClickOption1Clicked(object o)
        {
            ProcessOneClickOption(1);
            OneClickOverlayVisible = false;
        }

        private void OneClickOption2Clicked(object o)
        {
            ProcessOneClickOption(2);
            OneClickOverlayVisible = false;
        }

        private void OneClickOption3Clicked(object o)
        {
            ProcessOneClickOption(3);
            OneClickOverlayVisible = false;
        }

        /// <summary>
        /// Linear search for the list item wrapping an action object, compared by reference;
        /// returns null when the action was filtered out by its version bounds or the list is not
        /// built yet, which callers check before setting NeedsRestart.
        /// </summary>
        private CategoryItem GetCategoryItem(ActionObject ao)
        {
            foreach (Category category in Categories)
            {
                foreach (CategoryItem item in category.CategoryItems)
                {
                    if (item.ActionObject == ao)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies a preset: the option picks the target feature list, and any other number falls
        /// back to WindowsDefault. Each action object is queried with IsSet, and only those whose
        /// feature appears in ParanoidFeatures are touched, so that list acts as the full set of
        /// switchable features. A targeted feature whose action reports AlreadySetOff is switched
        /// with SetOn; an untargeted one reporting Set is switched with SetOff; any other state is
        /// left alone.
        /// </summary>
        private void ProcessOneClickOption(int option)
        {
            List<WPAntiSpy.Feature> selectedFeatures = null;
            switch (option)
            {
                case 2:
                    selectedFeatures = antispy.DefaultFeatures;
                    break;
                case 1:
                    selectedFeatures = antispy.ParanoidFeatures;
                    break;
                case 3:
                    selectedFeatures = antispy.WindowsDefault;
                    break;
                default:
                    selectedFeatures = antispy.WindowsDefault;
                    break;
            }

            bool multiLineResultOccurred = false;
            bool icaclsErrorOccurred = false;
            foreach (ActionObject actionObject in antispy.ActionObjects)
            {
                // Actions in the SEARCH_INTERNET category are never changed by a preset.
                if (actionObject.Category != ActionObject.CategoryType.SEARCH_INTERNET)
                {
                    WPState state = actionObject.IsSet();
                    if (state.status == WPState.StatusType.MultiLineResult)
                    {
                        multiLineResultOccurred = true;
                    }
                    if (state.status == WPState.StatusType.ErrorIcacls)
                    {
                        icaclsErrorOccurred = true;
                    }
                    // Actions whose query returned MultiLineResult or ErrorIcacls are only noted
                    // in the two flags and skipped, so no change is attempted on them.
                    if (state.status != WPState.StatusType.ErrorIcacls && state.status != WPState.StatusType.MultiLineResult)
                    {
                        foreach (WPAntiSpy.Feature feature in antispy.ParanoidFeatures)
                        {
                            if (actionObject.Feature == feature)
                            {
                                bool featureSelected = false;
                                foreach (WPAntiSpy.Feature selectedFeature in selectedFeatures)
                                {
                                    if (selectedFeature == feature)
                                    {
                                        featureSelected = true;
                                        if (state.status == WPState.StatusType.AlreadySetOff)
                                        {
                                            // After a change that did not report MultiLineResult
                                            // or ErrorIcacls, the matching list item takes its
                                            // restart hint from NeedReboot.
                                            WPState result = actionObject.SetOn();
                                            if (result.status != WPState.StatusType.MultiLineResult && result.status != WPState.StatusType.ErrorIcacls)
                                            {
                                                CategoryItem categoryItem = GetCategoryItem(actionObject);
                                                if (categoryItem != null)
                                                {
                                                    categoryItem.NeedsRestart = actionObject.NeedReboot();
                                                }
                                            }
                                            if (result.status == WPState.StatusType.MultiLineResult)
                                            {
                                                multiLineResultOccurred = true;
                                            }
                                            if (result.status == WPState.StatusType.ErrorIcacls)
                                            {
                                                icaclsErrorOccurred = true;
                                            }
                                        }

                                        break;
                                    }
                                }
                                // Example with option 2: a feature in ParanoidFeatures but not in
                                // DefaultFeatures whose action currently reports Set is turned off
                                // here.
                                if (!featureSelected && state.status == WPState.StatusType.Set)
                                {
                                    WPState result = actionObject.SetOff();
                                    if (result.status != WPState.StatusType.MultiLineResult && result.status != WPState.StatusType.ErrorIcacls)
                                    {
                                        CategoryItem categoryItem = GetCategoryItem(actionObject);
                                        if (categoryItem != null)
                                        {
                                            categoryItem.NeedsRestart = actionObject.NeedReboot();
                                        }
                                    }
                                    if (result.status == WPState.StatusType.MultiLineResult)
                                    {
                                        multiLineResultOccurred = true;
                                    }
                                    if (result.status == WPState.StatusType.ErrorIcacls)
                                    {
                                        icaclsErrorOccurred = true;
                                    }
                                }
                                // Each action is matched against at most one entry of
                                // ParanoidFeatures, so the search stops at the first hit.
                                break;
                            }
                        }
                    }
                }
            }
            // Refreshes item texts and the percentage so the view reflects the new states.
            UpdateList();
            UpdateProgress();
        }

        #endregion

        /// <summary>
        /// Re-reads each category title from the current resources and asks every item to refresh
        /// its bound properties; used after a preset run and after a language change.
        /// </summary>
        private void UpdateList()
        {
            foreach (Category category in Categories)
            {
                category.CategoryTitle = (string)Application.Current.FindResource("WinPrivacyFix.CategoryTitle." + category.CategoryType.ToString());
                foreach (CategoryItem categoryItem in category.CategoryItems)
                {
                    categoryItem.UpdateProperties();
                }
            }
        }
    }
}
