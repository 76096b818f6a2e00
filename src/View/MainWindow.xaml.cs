/*
 * Main window view; the constructor only loads its XAML-defined content.
 */
namespace Win11PrivacyFix.View
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
