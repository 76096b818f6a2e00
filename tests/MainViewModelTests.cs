/*
 * Checks the notices MainViewModel shows for a Windows build. Build 19045 gives the Windows 10
 * restriction notice and disables the settings command. Build 14392, one below 14393, gives only
 * the older-Windows notice. Each test sets the static BuildVersion before it builds the view
 * model.
 */
using Win11PrivacyFix.ViewModel.ViewModels;
using WinPrivacyFixLibrary;
using Xunit;

namespace Win11PrivacyFix.Tests
{
    public class MainViewModelTests
    {
        [Fact]
        public void Windows10BuildShowsWindows10NoticeAndLocksSettings()
        {
            OSVersionInfo.BuildVersion = 19045;
            var viewModel = new MainViewModel();

            Assert.True(viewModel.ShowWindows10RestrictionWindow);
            Assert.False(viewModel.ShowWindowsLowerThanWin10Window);
            Assert.False(viewModel.SettingsClickCommand.CanExecute(null));
        }

        [Fact]
        public void BuildBelow14393ShowsOlderWindowsNotice()
        {
            OSVersionInfo.BuildVersion = 14392;
            var viewModel = new MainViewModel();

            Assert.True(viewModel.ShowWindowsLowerThanWin10Window);
            Assert.False(viewModel.ShowWindows10RestrictionWindow);
        }
    }
}
