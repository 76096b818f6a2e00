/*
 * Round-trips AppSettings through a file in a new random temp folder, leaving it to Save to create
 * that folder, and checks that both flags and the single activated feature come back. The folder
 * is deleted only when every assert passes.
 */
using System.IO;
using Win11PrivacyFix.Model;
using WinPrivacyFixLibrary;
using Xunit;

namespace Win11PrivacyFix.Tests
{
    public class AppSettingsTests
    {
        [Fact]
        public void SavedSettingsLoadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json");
            var settings = new AppSettings(path) { BackgroundWatcher = true, IsFirstStart = false };
            settings.activatedFeatures.Add(WPAntiSpy.Feature.TELEMETRY);
            settings.Save();

            AppSettings loaded = AppSettings.Load(path);

            Assert.True(loaded.BackgroundWatcher);
            Assert.False(loaded.IsFirstStart);
            Assert.Equal(WPAntiSpy.Feature.TELEMETRY, Assert.Single(loaded.activatedFeatures));
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
