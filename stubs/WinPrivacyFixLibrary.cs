// Stand-in for the maker's engine that reads and writes Windows settings and removes or installs
// apps. Here each action keeps its state in memory, starting at its Windows default; the catalog
// is small and the preset lists are computed from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace WinPrivacyFixLibrary
{
    public static class OSVersionInfo
    {
        /// <summary>
        /// Windows' build number; 0 where there is none. Settable, so a test can pretend another build.
        /// </summary>
        public static int BuildVersion { get; set; } = ReadBuildVersion();

        private static int ReadBuildVersion()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return 0;
            object build = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null);
            return int.TryParse(build as string, out int number) ? number : 0;
        }
    }

    public class WPState
    {
        public enum StatusType
        {
            success,
            warning,
            Set,
            AlreadySetOff,
            MultiLineResult,
            ErrorIcacls
        }

        public StatusType status;
    }

    public class ActionObject
    {
        public enum CategoryType
        {
            App,
            PRIVACY,
            SECURITY,
            TASKBAR,
            SEARCH_INTERNET
        }

        public enum States
        {
            On,
            Off,
            Left,
            Centered,
            Installed,
            Uninstalled,
            None
        }

        public enum SetStates
        {
            on,
            off
        }

        private readonly bool _needsRestart;
        private readonly States _startState;

        public ActionObject(WPAntiSpy.Feature feature, CategoryType category, States windowsDefaultState, SetStates setOnState,
            States recommendedState, bool needsRestart = false, string name = null, int minWindowsVersion = 0, int maxWindowsVersion = 0)
        {
            Feature = feature;
            Category = category;
            Name = name ?? feature.ToString();
            CurrentState = _startState = WindowsDefaultState = windowsDefaultState;
            SetOnState = setOnState;
            RecommendedState = recommendedState;
            _needsRestart = needsRestart;
            MinWindowsVersion = minWindowsVersion;
            MaxWindowsVersion = maxWindowsVersion;
        }

        public WPAntiSpy.Feature Feature { get; }
        public CategoryType Category { get; }
        public string Name { get; }
        public States CurrentState { get; private set; }
        public States WindowsDefaultState { get; }
        public States RecommendedState { get; }
        public SetStates SetOnState { get; }
        public int MinWindowsVersion { get; }
        public int MaxWindowsVersion { get; }

        /// <summary>
        /// The "on" and "off" state of this action.
        /// </summary>
        private States[] Pair =>
            Feature == WPAntiSpy.Feature.USERTILE ? new[] { States.Left, States.Centered }
            : Category == CategoryType.App ? new[] { States.Installed, States.Uninstalled }
            : new[] { States.On, States.Off };

        /// <summary>
        /// The state the fix sets: the first of the pair when SetOnState is on, else the second.
        /// </summary>
        internal States FixedState => SetOnState == SetStates.on ? Pair[0] : Pair[1];

        public bool DefaultWindowsState => WindowsDefaultState == Pair[0];

        public WPState SetOn()
        {
            CurrentState = FixedState;
            return IsSet();
        }

        public WPState SetOff()
        {
            CurrentState = FixedState == Pair[0] ? Pair[1] : Pair[0];
            return IsSet();
        }

        public WPState IsSet()
        {
            return new WPState { status = CurrentState == FixedState ? WPState.StatusType.Set : WPState.StatusType.AlreadySetOff };
        }

        public bool NeedReboot()
        {
            return _needsRestart && CurrentState != _startState;
        }
    }

    public class WPAntiSpy
    {
        public enum Feature
        {
            USERTILE,
            TELEMETRY,
            ADVERTISING_ID,
            PUA_PROTECTION,
            SMARTSCREEN,
            BING_SEARCH,
            APP_CORTANA,
            APP_XBOX
        }

        private EventHandler _initializationDone;
        private bool _started;

        public WPAntiSpy()
        {
            ActionObjects = new List<ActionObject>
            {
                new ActionObject(Feature.TELEMETRY, ActionObject.CategoryType.PRIVACY, ActionObject.States.On, ActionObject.SetStates.off, ActionObject.States.Off, needsRestart: true),
                new ActionObject(Feature.ADVERTISING_ID, ActionObject.CategoryType.PRIVACY, ActionObject.States.On, ActionObject.SetStates.off, ActionObject.States.Off, maxWindowsVersion: 22621),
                new ActionObject(Feature.PUA_PROTECTION, ActionObject.CategoryType.SECURITY, ActionObject.States.Off, ActionObject.SetStates.on, ActionObject.States.On, minWindowsVersion: 22621),
                new ActionObject(Feature.SMARTSCREEN, ActionObject.CategoryType.SECURITY, ActionObject.States.On, ActionObject.SetStates.on, ActionObject.States.On),
                new ActionObject(Feature.USERTILE, ActionObject.CategoryType.TASKBAR, ActionObject.States.Centered, ActionObject.SetStates.on, ActionObject.States.None),
                new ActionObject(Feature.BING_SEARCH, ActionObject.CategoryType.SEARCH_INTERNET, ActionObject.States.On, ActionObject.SetStates.off, ActionObject.States.Off),
                new ActionObject(Feature.APP_CORTANA, ActionObject.CategoryType.App, ActionObject.States.Installed, ActionObject.SetStates.on, ActionObject.States.Uninstalled, name: "Cortana"),
                new ActionObject(Feature.APP_XBOX, ActionObject.CategoryType.App, ActionObject.States.Installed, ActionObject.SetStates.on, ActionObject.States.None, name: "Xbox")
            };
        }

        public List<ActionObject> ActionObjects { get; }

        private List<Feature> Features(Func<ActionObject, bool> predicate)
        {
            return ActionObjects.Where(a => a.Category != ActionObject.CategoryType.App && predicate(a)).Select(a => a.Feature).ToList();
        }

        public List<Feature> ParanoidFeatures => Features(a => true);
        public List<Feature> DefaultFeatures => Features(a => a.RecommendedState == a.FixedState);
        public List<Feature> WindowsDefault => Features(a => a.WindowsDefaultState == a.FixedState);

        /// <summary>
        /// Raised on a background thread once the states are read. Reading starts with the first
        /// handler, so the event never comes before the caller could subscribe.
        /// </summary>
        public event EventHandler InitializationDone
        {
            add
            {
                _initializationDone += value;
                if (_started)
                    return;
                _started = true;
                new Thread(() => _initializationDone?.Invoke(this, EventArgs.Empty)) { IsBackground = true }.Start();
            }
            remove { _initializationDone -= value; }
        }
    }
}
