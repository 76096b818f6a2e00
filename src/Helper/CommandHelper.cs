/*
 * Holds one shared instance of each window command in static read-only fields, so every view that
 * references them uses the same command object.
 */
using Win11PrivacyFix.ViewModel.Commands;

namespace Win11PrivacyFix.Helper
{
    public static class CommandHelper
    {
        public static readonly CloseApplicationCommand CloseApplication = new CloseApplicationCommand();
        public static readonly AbDefault.ViewModel.Commands.ShowApplicationCommand ShowApplication = new AbDefault.ViewModel.Commands.ShowApplicationCommand();
        public static readonly MinimizeApplicationCommand MinimzeApplication = new MinimizeApplicationCommand();
        public static readonly ToggleApplicationSizeCommand ToggleApplication = new ToggleApplicationSizeCommand();
    }
}
