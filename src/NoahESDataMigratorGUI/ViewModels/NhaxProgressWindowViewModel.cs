using PRIVEVEX.Noah.NoahESDataMigrator;
using NoahESDataMigratorGUI.Nhax;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace NoahESDataMigratorGUI.ViewModels
{
    class NhaxProgressWindowViewModel : ViewModelBase
    {
        #region fields

        private NhaxMultiFileExporter _nhaxMultiFileExporter;
        private Window _window;

        /// <summary>
        /// DispatcherTimer ticks on the dispatcher thread, so its handler can set bound properties
        /// without marshalling.
        /// </summary>
        private DispatcherTimer _timer;
        private string _exportText;
        private string _buttonText;
        private ICommand _stopCommand;

        #endregion

        #region constructors

        internal NhaxProgressWindowViewModel(NhaxMultiFileExporter nhaxMultiFileExporter, Window window)
        {

        }

        /// <summary>
        /// A timer for updating the UI
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {

        }
        #endregion

        #region public properties

        public int PatientsTotalCount { get; }

        public int PatientsProgressCount { get; }

        /// <summary>
        /// Reads the exporter's Finished on every access; a null exporter makes it throw.
        /// </summary>
        public bool Finished => _nhaxMultiFileExporter.Finished;

        public string ExportText
        {
            get
            {
                return _exportText;
            }
            private set
            {
                _exportText = value;
            }
        }

        public string ProgressText { get; }

        public string ButtonText
        {
            get
            {
                return _buttonText;
            }
            private set
            {
                _buttonText = value;
            }
        }

        public ICommand StopCommand { get; }

        #endregion

        #region action commands

        /// <summary>
        /// Always true, so Stop stays enabled even after Finished.
        /// </summary>
        public bool CanStop(object obj)
        {
            return true;
        }

        private void OnStopClicked()
        {
        }

        #endregion
    }
}
