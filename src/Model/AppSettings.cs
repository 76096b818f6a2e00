/*
 * Application settings that hold the activated features and two flags: a background watcher that
 * is off by default and a first-start marker that is on by default.
 */
#region

using System.Collections.Generic;
using AbCommons.Models;
using WinPrivacyFixLibrary;

#endregion

namespace Win11PrivacyFix.Model
{
    public class AppSettings : BaseSettings
    {
        public AppSettings(string path) : base(path)
        {

        }

        public AppSettings()
        {

        }
        public HashSet<WPAntiSpy.Feature> activatedFeatures = new HashSet<WPAntiSpy.Feature>();
        public bool BackgroundWatcher { get; set; } = false;
        public bool IsFirstStart { get; set; } = true;

        /// <summary>
        /// Hides the base Load so that it returns AppSettings directly.
        /// </summary>
        public static new AppSettings Load(string filePath)
        {
            return BaseSettings.Load<AppSettings>(filePath);
        }
    }
}
