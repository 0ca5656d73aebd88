/*
 * Starts the app by ensuring a per-user folder under local application data exists, loading the
 * autosave settings from it, saving them again on exit, and opening the main window with that same
 * settings object.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Shell;
using System.Windows.Threading;
using log4net;
using NoahESDataMigratorGUI.Helpers;
using NoahESDataMigratorGUI.ViewModels;
using NoahESDataMigratorGUI.Views;

namespace NoahESDataMigratorGUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Costura.AssemblyLoader.Attach();

            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NoahESDataMigratorGUI");
            Directory.CreateDirectory(folder);
            var settings = Settings.FromXmlFile(Path.Combine(folder, "AutoSave.xml"));
            // The handler captures this settings instance, so whatever the main window changed on
            // it during the session is what gets written back.
            Exit += (s, args) => settings.ToXmlFile();

            new MainWindow(settings).Show();
        }

        private void App_OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }
    }
}
