/*
 * Main window view model holding the settings, the window and the current child view model, which
 * starts as an AskToSaveViewModel built for the same window.
 */
using System.Windows;

namespace NoahESDataMigratorGUI.ViewModels
{
    class MainWindowViewModel : ViewModelBase
    {
        private Settings _settings;
        private Window _window;
        IViewModel _viewModel;

        internal MainWindowViewModel(Settings settings, Window window)
        {
            _settings = settings;
            _window = window;

            _viewModel = new AskToSaveViewModel(window);
        }

        public IViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            // Plain assignment rather than UpdateValue, so a change raises no PropertyChanged.
            set
            {
                _viewModel = value;
            }
        }
    }
}
