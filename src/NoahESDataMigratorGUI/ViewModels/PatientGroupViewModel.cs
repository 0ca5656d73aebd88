/*
 * Backs a dialog for choosing one patient group. The groups are shown as a list with the first one
 * preselected, and Continue or Cancel set the window's DialogResult to true or false, which closes
 * a dialog shown with ShowDialog.
 */
using PRIVEVEX.Noah.NoahESDataMigrator;
using NoahESDataMigratorGUI.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace NoahESDataMigratorGUI.ViewModels
{
    class PatientGroupViewModel : ViewModelBase
    {
        #region fields

        private Window _window;

        private List<PatientGroup> _groups;
        private PatientGroup _selectedGroup;

        private ICommand _cancelCommand;
        private ICommand _continueCommand;

        #endregion

        #region constructors

        internal PatientGroupViewModel(PatientGroup[] groups,
                                 Window window)
        {
            _window = window;
            // Copies the array into a new list; a null array throws ArgumentNullException, and an
            // empty one leaves SelectedGroup null.
            _groups = new List<PatientGroup>(groups);
            Groups = _groups;
            SelectedGroup = _groups.FirstOrDefault();

            _cancelCommand = new DelegateCommand(OnCancelClicked, CanCancel);
            CancelCommand = _cancelCommand;
            _continueCommand = new DelegateCommand(OnContinueClicked, CanContinue);
            ContinueCommand = _continueCommand;
        }

        #endregion

        #region public properties

        public List<PatientGroup> Groups { get; set;}

        public PatientGroup SelectedGroup { get; set; }

        #endregion

        #region action commands

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Both commands are always enabled, so Continue can be pressed even when no group is
        /// selected.
        /// </summary>
        public bool CanCancel(object obj)
        {
            return true;
        }

        private void OnCancelClicked()
        {
            // Setting DialogResult throws InvalidOperationException if the window was not opened
            // with ShowDialog.
            _window.DialogResult = false;
        }

        public ICommand ContinueCommand { get; }

        public bool CanContinue(object obj)
        {
            return true;
        }

        /// <summary>
        /// The caller reads SelectedGroup once the dialog has closed.
        /// </summary>
        private void OnContinueClicked()
        {
            _window.DialogResult = true;
        }
        #endregion
    }
}
