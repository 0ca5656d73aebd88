using PRIVEVEX.Noah.NoahESDataMigrator;
using System.Collections.Generic;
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
        }

        #endregion

        #region public properties

        /// <summary>
        /// This auto-property sits beside _groups; assigning one leaves the other unchanged.
        /// </summary>
        public List<PatientGroup> Groups { get; set;}

        public PatientGroup SelectedGroup { get; set; }

        #endregion

        #region action commands

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Always true, so cancelling is allowed at any moment.
        /// </summary>
        public bool CanCancel(object obj)
        {
            return true;
        }

        private void OnCancelClicked()
        {
        }

        public ICommand ContinueCommand { get; }

        /// <summary>
        /// Always true, so Continue stays enabled while SelectedGroup is still null.
        /// </summary>
        public bool CanContinue(object obj)
        {
            return true;
        }

        private void OnContinueClicked()
        {
        }
        #endregion
    }
}
