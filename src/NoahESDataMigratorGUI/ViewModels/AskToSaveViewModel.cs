using System.Windows;

namespace NoahESDataMigratorGUI.ViewModels
{
    /// <summary>
    /// The main window's first view: asks whether to save the patients to NHAX files now.
    /// </summary>
    class AskToSaveViewModel : ViewModelBase
    {
        #region fields

        private Window _window;

        #endregion

        #region constructors

        internal AskToSaveViewModel(Window window)
        {
            _window = window;
        }

        #endregion
    }
}
