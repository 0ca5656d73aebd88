using System.IO;
using Microsoft.Win32;

namespace NoahESDataMigratorGUI.Helpers
{
    /// <summary>
    /// Asks for the NHAX file name; the next dialog opens in the folder chosen last.
    /// </summary>
    public static class OpenFileDialogHelper
    {
        private static string _lastFolder;

        /// <summary>
        /// Returns the chosen file name, or null when none is chosen.
        /// </summary>
        public static string AskForNhaxFilename()
        {
            var dialog = new SaveFileDialog
            {
                Filter = "NHAX (*.nhax)|*.nhax",
                DefaultExt = ".nhax",
                InitialDirectory = _lastFolder
            };

            if (dialog.ShowDialog() != true) return null;

            _lastFolder = Path.GetDirectoryName(dialog.FileName);
            return dialog.FileName;
        }

        /// <summary>
        /// Forgets the folder chosen last.
        /// </summary>
        public static void Clear()
        {
            _lastFolder = null;
        }
    }
}
