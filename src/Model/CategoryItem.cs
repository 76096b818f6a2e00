/*
 * Wraps one ActionObject as a bindable row with two choices and applies a choice by calling the
 * action's SetOn or SetOff. CustomCheckBoxItem is one choice, shown through a localized resource
 * text for its state. CategoryItem builds its pair of choices in the constructor and derives the
 * selected choice from the action's current state. When the other choice is picked, it disables
 * the combo, applies the change (on a worker thread for apps), re-enables the combo and raises
 * StateChangedEvent. UpdateProperties makes bindings read every localized text again.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using AbCommons.ViewModels;
using WinPrivacyFixLibrary;

#endregion

namespace Win11PrivacyFix.Model
{
    public class CustomCheckBoxItem : BaseViewModel
    {
        public CustomCheckBoxItem(ActionObject.States state)
        {
            this.state = state;
        }

        public ActionObject.States state { get; set; }

        /// <summary>
        /// The key uses the lower-cased enum name, so state Left looks up
        /// "WindowsPrivacy.states.left"; FindResource throws when the key is absent.
        /// </summary>
        public string Value => (string) Application.Current.FindResource("WindowsPrivacy.states." + state.ToString().ToLower());

        /// <summary>
        /// Raises a change for Value so bindings fetch the resource text again.
        /// </summary>
        public void UpdateProperties()
        {
            InvokePropertyChanged(nameof(Value));
        }

        public override string ToString()
        {
            return state.ToString();
        }
    }

    public class CategoryItem : BaseViewModel
    {
        private bool _needsRestart;
        private CustomCheckBoxItem _selectedItem;
        /// <summary>
        /// Raised with null event args after each applied change, once the derived properties have
        /// been refreshed.
        /// </summary>
        public event EventHandler StateChangedEvent;
        public ActionObject ActionObject { get; set; }
        public bool IsSet { get; set; }

        public ObservableCollection<CustomCheckBoxItem> StateItems { get; set; }

        public bool NeedsRestart
        {
            get => _needsRestart;
            set
            {
                _needsRestart = value;
                InvokePropertyChanged(nameof(NeedsRestart));
            }
        }

        /// <summary>
        /// Cleared while a selection is being applied and set again afterwards, so a second pick
        /// cannot start while the first is running.
        /// </summary>
        public bool ComboEnabled
        {
            get => _comboEnabled;
            set
            {
                _comboEnabled = value;
                InvokePropertyChanged(nameof(ComboEnabled));
            }
        }

        public CustomCheckBoxItem SelectedItem

        {
            // Not stored; it is read from the action's current state each time. On, Installed and
            // Left map to the first entry and every other state to the second, which matches the
            // order the constructor adds them; for example, an app reporting Uninstalled shows
            // StateItems[1].
            get
            {
                if (ActionObject.CurrentState == ActionObject.States.On || ActionObject.CurrentState == ActionObject.States.Installed || ActionObject.CurrentState == ActionObject.States.Left)
                    return StateItems[0];
                else
                    return StateItems[1];
            }

            set
            {
                // Picking the state the action holds now does nothing, so the first binding write
                // is ignored too.
                if (_selectedItem != null)
                {
                    if (SelectedItem.state == value.state)
                    {
                        return;
                    }
                }
                ComboEnabled = false;
                // Only the guard above reads this field; the getter never uses it.
                _selectedItem = value;
                // Apps are changed on a worker thread, and the setter returns at once with the
                // combo still disabled; the rest runs later on the UI thread.
                if (ActionObject.Category == ActionObject.CategoryType.App)
                {
                    Thread t = new Thread(() =>
                      {
                          // Installed or On calls SetOn; any other choice, such as Uninstalled,
                          // calls SetOff.
                          if (value.state == ActionObject.States.On || value.state == ActionObject.States.Installed)
                          {
                              var state = ActionObject.SetOn();
                              // NeedsRestart is re-evaluated only when the result is neither
                              // success nor warning; otherwise it keeps its previous value.
                              if (state.status != WPState.StatusType.success && state.status != WPState.StatusType.warning)
                              {
                                  NeedsRestart = ActionObject.NeedReboot();
                              }
                          }
                          else
                          {
                              var state = ActionObject.SetOff();
                              if (state.status != WPState.StatusType.success && state.status != WPState.StatusType.warning)
                              {
                                  NeedsRestart = ActionObject.NeedReboot();
                              }
                          }
                          // The property changes and the event are raised on the UI thread, after
                          // the action has finished.
                          Application.Current.Dispatcher.Invoke(() =>
                          {
                              ComboEnabled = true;
                              InvokePropertyChanged(nameof(SelectedItem));
                              InvokePropertyChanged(nameof(CurrentState));
                              InvokePropertyChanged(nameof(RecommendationState));
                              StateChangedEvent?.Invoke(this, null);
                          });
                      });
                    t.Start();
                    return;
                }
                //is on
                if (value.state == ActionObject.States.On || value.state == ActionObject.States.Left)
                {
                    // SetOnState decides whether the on choice means SetOn or SetOff for this
                    // action; when it is anything other than SetStates.on, picking On or Left
                    // calls SetOff.
                    if (ActionObject.SetOnState == ActionObject.SetStates.on)
                    {
                        var state = ActionObject.SetOn();
                        if (state.status != WPState.StatusType.success && state.status != WPState.StatusType.warning)
                        {
                            NeedsRestart = ActionObject.NeedReboot();
                        }
                    }
                    else
                    {
                        var state = ActionObject.SetOff();
                        if (state.status != WPState.StatusType.success && state.status != WPState.StatusType.warning)
                        {
                            NeedsRestart = ActionObject.NeedReboot();
                        }
                    }
                }
                //is off
                if (value.state == ActionObject.States.Off || value.state == ActionObject.States.Centered)
                {
                    // The off choice, Off or Centered, is the mirror case: SetOff when SetOnState
                    // is on, otherwise SetOn.
                    if (ActionObject.SetOnState == ActionObject.SetStates.on)
                    {
                        WPState state = ActionObject.SetOff();
                        if (state.status != WPState.StatusType.success && state.status != WPState.StatusType.warning)
                        {
                            NeedsRestart = ActionObject.NeedReboot();
                        }
                    }
                    else
                    {
                        var state = ActionObject.SetOn();
                        if (state.status != WPState.StatusType.success && state.status != WPState.StatusType.warning)
                        {
                            NeedsRestart = ActionObject.NeedReboot();
                        }
                    }
                }
                // The synchronous path ends like the thread path: it re-enables the combo,
                // refreshes the derived properties and raises StateChangedEvent.
                ComboEnabled = true;
                InvokePropertyChanged(nameof(SelectedItem));
                InvokePropertyChanged(nameof(CurrentState));
                InvokePropertyChanged(nameof(RecommendationState));
                StateChangedEvent?.Invoke(this, null);
            }
        }

        public bool DefaultValue
        {
            get
            {
                if (ActionObject is null)
                {
                    return false;
                }

                return ActionObject.DefaultWindowsState;
            }
        }

        public string CurrentState
        {
            // Empty when no action is attached; otherwise the localized label of the state.
            get => ActionObject is null ? "" : GetState(ActionObject.CurrentState);
        }

        public string WindowsDefaultState
        {
            get => ActionObject is null ? "" : GetState(ActionObject.WindowsDefaultState);
        }

        public string RecommendedState
        {
            get => ActionObject is null ? "" : GetState(ActionObject.RecommendedState);
        }

        /// <summary>
        /// None when the action has no recommendation, On when the localized recommended and
        /// current texts are equal, and Off otherwise, including when no action is attached. For
        /// example, recommended Off with current On yields Off.
        /// </summary>
        public ActionObject.States RecommendationState
        {
            get
            {
                if (ActionObject != null)
                {
                    if (ActionObject.RecommendedState == ActionObject.States.None)
                    {
                        return ActionObject.States.None;
                    }
                    else if (RecommendedState == CurrentState)
                    {
                        return ActionObject.States.On;
                    }
                }
                return ActionObject.States.Off;
            }
        }

        public string Title
        {
            get
            {
                if (ActionObject is null)
                {
                    return "";
                }

                // Apps show their own name; other actions look up "WindowsPrivacy.feature." plus
                // the feature's enum name, which throws if that resource is missing.
                if (ActionObject.Category == ActionObject.CategoryType.App)
                {
                    return ActionObject.Name;
                }

                return (string)Application.Current.FindResource("WindowsPrivacy.feature." + ActionObject.Feature.ToString());
            }
        }

        public string ToolTipTitle
        {
            get
            {
                return Title;
            }
        }

        public string ToolTipDescription
        {
            get
            {
                if (!(ActionObject is null))
                {
                    // A missing feature description makes FindResource throw; apps then fall back
                    // to the shared APP description, while other actions get an empty string.
                    try
                    {
                        return (string)Application.Current.FindResource("WindowsPrivacy.feature." + ActionObject.Feature.ToString() + ".desc");
                    }
                    catch (Exception)
                    {
                        if (ActionObject.Category == ActionObject.CategoryType.App)
                        {
                            return (string)Application.Current.FindResource("WindowsPrivacy.feature.APP.desc");
                        }
                    }
                }

                return "";
            }
        }

        /// <summary>
        /// Maps each state to its localized label; any unlisted value falls back to the None label.
        /// </summary>
        private string GetState(ActionObject.States st)
        {
            switch (st)
            {
                case ActionObject.States.On:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.on");

                case ActionObject.States.Off:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.off");

                case ActionObject.States.Left:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.left");

                case ActionObject.States.Centered:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.centered");

                case ActionObject.States.Installed:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.installed");

                case ActionObject.States.Uninstalled:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.uninstalled");

                case ActionObject.States.None:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.none");

                default:
                    return (string)Application.Current.FindResource("WindowsPrivacy.states.none");
            }
        }

        /// <summary>
        /// Raises changes for every text and derived property, including each choice's Value, so
        /// all bindings on the row read fresh values.
        /// </summary>
        public void UpdateProperties()
        {
            foreach (CustomCheckBoxItem item in StateItems)
            {
                item.UpdateProperties();
            }
            InvokePropertyChanged(nameof(Title));
            InvokePropertyChanged(nameof(ToolTipTitle));
            InvokePropertyChanged(nameof(ToolTipDescription));
            InvokePropertyChanged(nameof(StateItems));
            InvokePropertyChanged(nameof(SelectedItem));
            InvokePropertyChanged(nameof(CurrentState));
            InvokePropertyChanged(nameof(RecommendationState));
        }

        /// <summary>
        /// Starts true, so picks are allowed until the first change begins.
        /// </summary>
        private bool _comboEnabled = true;

        /// <summary>
        /// Needs a non-null action, because its Feature and Category are read directly here.
        /// </summary>
        public CategoryItem(ActionObject ao)
        {
            ActionObject = ao;
            StateItems = new ObservableCollection<CustomCheckBoxItem>();

            // USERTILE is checked before the category, so it gets Left and Centered whatever its
            // category; apps get Installed and Uninstalled and everything else gets On and Off,
            // always with the on-like choice first.
            if (ao.Feature == WPAntiSpy.Feature.USERTILE)
            {
                StateItems.Add(new CustomCheckBoxItem(ActionObject.States.Left));
                StateItems.Add(new CustomCheckBoxItem(ActionObject.States.Centered));
            }
            else if (ao.Category == ActionObject.CategoryType.App)
            {
                StateItems.Add(new CustomCheckBoxItem(ActionObject.States.Installed));
                StateItems.Add(new CustomCheckBoxItem(ActionObject.States.Uninstalled));
            }
            else
            {
                StateItems.Add(new CustomCheckBoxItem(ActionObject.States.On));
                StateItems.Add(new CustomCheckBoxItem(ActionObject.States.Off));
            }
            // Seeds the guard field with the choice for the current state, so the setter has
            // something to compare against from the start.
            _selectedItem = SelectedItem;
        }
    }
}
