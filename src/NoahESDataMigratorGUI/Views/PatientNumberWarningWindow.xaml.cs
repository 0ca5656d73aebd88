/*
 * Warning window whose hyperlinks open their target through the operating system and whose button
 * handler simply closes it.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace NoahESDataMigratorGUI.Views
{
    public partial class PatientNumberWarningWindow : Window
    {

        public PatientNumberWarningWindow()
        {
            InitializeComponent();
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is left unset, so if the window was opened with ShowDialog, that call
            // returns false.
            Close();
        }
    }
}
