/*
 * Hosts the main view model, built from the shared settings and this window, and clears
 * OpenFileDialogHelper when the window is closing.
 */
using System.ComponentModel;
using System.Windows;
using log4net;
using NoahESDataMigratorGUI.Helpers;
using NoahESDataMigratorGUI.ViewModels;

namespace NoahESDataMigratorGUI.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(Settings settings)
        {            
            // DataContext is set before InitializeComponent so that bindings created while the
            // XAML loads already find the view model.
            this.DataContext = new MainWindowViewModel(settings, this);
            InitializeComponent();
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            OpenFileDialogHelper.Clear();
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
