/*
 * Patient group window code-behind that only loads its XAML, so anything it shows or does is
 * defined there.
 */
using System.Windows;
using NoahESDataMigratorGUI.ViewModels;

namespace NoahESDataMigratorGUI.Views
{
    /// <summary>
    /// Interaction logic for PatientGroupWindow.xaml
    /// </summary>
    public partial class PatientGroupWindow : Window
    {
        public PatientGroupWindow()
        {
            InitializeComponent();
        }
    }
}
