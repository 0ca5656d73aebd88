/*
 * Hosts the login view model in a dialog window and turns the shared context's close signal into
 * the window's DialogResult, taken from the DTO.
 */
using System.Windows;

namespace NoahESDataMigratorGUI.ViewModels
{
    class NoahLoginWindowViewModel : ViewModelBase
    {
        #region fields

        private ViewModelContext<NoahLoginViewModelDTO> _viewModelContext;
        private Window _window;
        private IViewModel _viewModel;

        #endregion

        #region constructors

        internal NoahLoginWindowViewModel(ViewModelContext<NoahLoginViewModelDTO> viewModelContext, Window window)
        {
            _viewModelContext = viewModelContext;
            _window = window;
            // Subscribed before the inner view model is created, so any Close it raises reaches
            // this handler; both share the same context and DTO.
            _viewModelContext.OnClose += _viewModelContext_OnClose;

            _viewModel = new NoahLoginViewModel(viewModelContext);
            ViewModel = _viewModel;
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Setting DialogResult closes the dialog.
        /// </summary>
        private void _viewModelContext_OnClose()
        {
            _window.DialogResult = _viewModelContext.DataTransferObject.DialogResult;
        }
        #endregion

        #region public properties

        public IViewModel ViewModel { get; set; }

        #endregion
    }
}
