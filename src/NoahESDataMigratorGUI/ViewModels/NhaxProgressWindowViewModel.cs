/*
 * Drives a progress window for a multi-file NHAX export. The constructor starts the exporter's
 * Export on a thread-pool task. It also starts a dispatcher timer that, every 500 ms on the UI
 * thread, raises change notifications for the count and progress properties so the view re-reads
 * them from the exporter. Once the task has completed, the timer stops and the window shows either
 * the error or the written files. The single button aborts the export while it runs and closes the
 * window once the exporter reports Finished.
 */
using PRIVEVEX.Noah.NoahESDataMigrator;
using NoahESDataMigratorGUI.Helpers;
using NoahESDataMigratorGUI.Nhax;
using System;
using System.Threading.Tasks;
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

        private DispatcherTimer _timer;
        private string _exportText;
        private string _buttonText;
        private ICommand _stopCommand;
        private Task _exportTask;

        #endregion

        #region constructors

        internal NhaxProgressWindowViewModel(NhaxMultiFileExporter nhaxMultiFileExporter, Window window)
        {
            _nhaxMultiFileExporter = nhaxMultiFileExporter;
            _window = window;

            _stopCommand = new DelegateCommand(OnStopClicked, CanStop);
            StopCommand = _stopCommand;
            ButtonText = "Stop";
            ExportText = "The patients are being exported to NHAX files.";

            _exportTask = Task.Run(() => _nhaxMultiFileExporter.Export());

            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            _timer.Tick += _timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// A timer for updating the UI
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(PatientsTotalCount));
            OnPropertyChanged(nameof(PatientsProgressCount));
            OnPropertyChanged(nameof(ProgressText));

            // The task ends when Export has returned, and also when it has thrown.
            if (!_exportTask.IsCompleted) return;

            _timer.Stop();
            // A faulted task wraps the thrown exception in an AggregateException, so
            // InnerException holds the exporter's own error. Otherwise the filenames are joined
            // one per line: two files a and b give "Files written:", a and b on three lines.
            ExportText = _exportTask.IsFaulted
                ? _exportTask.Exception.InnerException.Message
                : "Files written:" + Environment.NewLine + string.Join(Environment.NewLine, _nhaxMultiFileExporter.Filenames);
            ButtonText = "Close";
        }
        #endregion

        #region public properties

        public int PatientsTotalCount => _nhaxMultiFileExporter.PatientsTotalCount;

        public int PatientsProgressCount => _nhaxMultiFileExporter.PatientsProgressCount;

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
                UpdateValue(ref _exportText, value);
            }
        }

        public string ProgressText => _nhaxMultiFileExporter.ProgressText;

        public string ButtonText
        {
            get
            {
                return _buttonText;
            }
            private set
            {
                UpdateValue(ref _buttonText, value);
            }
        }

        public ICommand StopCommand { get; }

        #endregion

        #region action commands

        /// <summary>
        /// Always true, so the button stays enabled for the whole run.
        /// </summary>
        public bool CanStop(object obj)
        {
            return true;
        }

        /// <summary>
        /// Branches on the exporter's Finished flag rather than on the task, so the same button
        /// stops a running export and later closes the window.
        /// </summary>
        private void OnStopClicked()
        {
            if (Finished)
            {
                _window.Close();
            }
            else
            {
                _nhaxMultiFileExporter.Abort();
            }
        }

        #endregion
    }
}
