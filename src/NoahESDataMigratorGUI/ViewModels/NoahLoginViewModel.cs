/*
 * Backs the login form. It loads the saved business-system settings and prefills the last user
 * name and the first server profile. On OK it copies the user name, password and chosen profile
 * into the shared DTO, then closes through the context. The view does not set the chosen profile
 * directly: a 200 ms dispatcher timer keeps resolving ServerProfileName against the loaded
 * profiles, and both commands stop that timer before closing.
 */
using BusinessSystemExternalControlsLibrary.Implementation;
using NoahESDataMigratorGUI.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace NoahESDataMigratorGUI.ViewModels
{
    class NoahLoginViewModel : ViewModelBase
    {
        #region fields

        private ViewModelContext<NoahLoginViewModelDTO> _viewModelContext;

        private DispatcherTimer _timer;

        private BusinessSystemSettings _businessSystemSettings;

        private string _lastLoggedInUserName;

        private string _userName;
        private Visibility _userNameVisibility;
        private bool _userNameEnabled;

        private string _password;
        private Visibility _passwordVisibility;

        private ServerProfile _serverProfile;
        private List<ServerProfile> _serverProfiles;

        private ICommand _okCommand;
        private ICommand _cancelCommand;

        #endregion

        #region constructors

        internal NoahLoginViewModel(ViewModelContext<NoahLoginViewModelDTO> viewModelContext)
        {
            _viewModelContext = viewModelContext;

            _businessSystemSettings = BusinessSystemSettings.Load();
            _serverProfiles = _businessSystemSettings.ServerProfiles;
            _lastLoggedInUserName = _businessSystemSettings.LastLoggedInUserName;

            // Starts from the last logged-in name; with no profiles saved, ServerProfile and
            // ServerProfileName are both null.
            UserName = _lastLoggedInUserName;
            ServerProfile = _serverProfiles.FirstOrDefault();
            ServerProfileName = ServerProfile?.name;

            UserNameVisibility = Visibility.Visible;
            UserNameEnabled = true;
            PasswordVisibility = Visibility.Visible;

            _okCommand = new DelegateCommand(OnOkClicked);
            OkCommand = _okCommand;
            _cancelCommand = new DelegateCommand(OnCancelClicked);
            CancelCommand = _cancelCommand;

            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Looks the profile up by name on each tick. Among duplicate names the first matching
        /// profile wins, and an unmatched or null name sets ServerProfile to null, which OK then
        /// passes on.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ServerProfile = _serverProfiles.FirstOrDefault(x => x.name == ServerProfileName);
        }
        #endregion

        #region public properties


        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        public Visibility UserNameVisibility
        {
            get
            {
                return _userNameVisibility;
            }
            set
            {
                _userNameVisibility = value;
            }
        }

        public bool UserNameEnabled
        {
            get { return _userNameEnabled; }
            set
            {
                _userNameEnabled = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public Visibility PasswordVisibility
        {
            get
            {
                return _passwordVisibility;
            }
            set
            {
                _passwordVisibility = value;
            }
        }

        public ServerProfile ServerProfile
        {
            get
            {
                return _serverProfile;
            }
            private set
            {
                _serverProfile = value;
            }
        }

        public string ServerProfileName { get; set; }

        /// <summary>
        /// Built anew on each read, in the same order as the loaded profiles, so the first name
        /// matches the profile selected at start.
        /// </summary>
        public List<string> ServerProfileNames => _serverProfiles.Select(x => x.name).ToList();

        #endregion

        #region action commands

        public ICommand OkCommand { get; }

        /// <summary>
        /// Takes ServerProfile as the timer last resolved it, so a name changed within the last 200
        /// ms may not be reflected yet.
        /// </summary>
        private void OnOkClicked()
        {
            var dto = _viewModelContext.DataTransferObject;
            dto.UserName = UserName;
            dto.Password = Password;
            dto.ServerProfile = ServerProfile;
            dto.DialogResult = true;

            _timer.Stop();
            _viewModelContext.Close();
        }


        public ICommand CancelCommand { get; }

        /// <summary>
        /// Leaves the user name, password and profile in the DTO untouched and only records false
        /// as the result.
        /// </summary>
        private void OnCancelClicked()
        {
            _viewModelContext.DataTransferObject.DialogResult = false;

            _timer.Stop();
            _viewModelContext.Close();
        }
        #endregion
    }
}
