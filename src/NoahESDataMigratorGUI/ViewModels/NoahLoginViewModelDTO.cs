/*
 * Carries the login dialog's input and outcome between view models; DialogResult stays null until
 * OK or Cancel sets it.
 */
using BusinessSystemExternalControlsLibrary.Implementation;

namespace NoahESDataMigratorGUI.ViewModels
{
    class NoahLoginViewModelDTO
    {
        internal string UserName { get; set; }
        internal string Password { get; set; }
        internal ServerProfile ServerProfile { get; set; }

        internal bool? DialogResult { get; set; }
    }
}
