using System.IO;
using System.Windows;
using System.Windows.Input;
using Himsa.Noah.BusinessAPI;
using NoahESDataMigratorGUI.Helpers;
using NoahESDataMigratorGUI.Nhax;
using NoahESDataMigratorGUI.Views;

namespace NoahESDataMigratorGUI.ViewModels
{
    /// <summary>
    /// The main window's first view: asks whether to save the patients to NHAX files now.
    /// </summary>
    class AskToSaveViewModel : ViewModelBase
    {
        #region fields

        private const long IntendedBytesPerFile = 100 * 1024 * 1024;   // 100 MB
        private const long MaxBytesPerFile = 200 * 1024 * 1024;   // 200 MB
        // 0 reads all actions of a patient at once.
        private const long MaxActionsPerPatient = 0;

        private Window _window;

        #endregion

        #region constructors

        internal AskToSaveViewModel(Window window)
        {
            _window = window;
            SaveCommand = new DelegateCommand(OnSaveClicked);
        }

        #endregion

        #region action commands

        public ICommand SaveCommand { get; }

        /// <summary>
        /// Login, file choice, then the export in the progress window; stops where the user
        /// cancels.
        /// </summary>
        private void OnSaveClicked()
        {
            var loginContext = new ViewModelContext<NoahLoginViewModelDTO>(new NoahLoginViewModelDTO());
            var loginWindow = new NoahLoginWindow { Owner = _window };
            loginWindow.DataContext = new NoahLoginWindowViewModel(loginContext, loginWindow);
            loginWindow.ShowDialog();

            var login = loginContext.DataTransferObject;
            if (login.DialogResult != true) return;

            var businessApi = new BusinessAPI(login.ServerProfile, login.UserName, login.Password, new BSCallback());

            var filename = OpenFileDialogHelper.AskForNhaxFilename();
            if (filename == null) return;

            // C:\export\praxis.nhax becomes C:\export\praxis{0}.nhax.
            var filenameTemplate = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "{0}" + Path.GetExtension(filename));
            var exporter = new NhaxMultiFileExporter(filenameTemplate, businessApi, IntendedBytesPerFile, MaxBytesPerFile, MaxActionsPerPatient);

            var progressWindow = new NhaxProgressWindow { Owner = _window };
            progressWindow.DataContext = new NhaxProgressWindowViewModel(exporter, progressWindow);
            progressWindow.ShowDialog();
        }

        #endregion
    }
}
