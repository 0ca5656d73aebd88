using System.Windows;
using System.Windows.Shell;
using System.Windows.Threading;
using log4net;
using NoahESDataMigratorGUI.Helpers;
using NoahESDataMigratorGUI.ViewModels;

namespace NoahESDataMigratorGUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
        }

        /// <summary>
        /// Left empty, so e.Handled stays false and an unhandled UI-thread exception still ends the
        /// process.
        /// </summary>
        private void App_OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }
    }
}
