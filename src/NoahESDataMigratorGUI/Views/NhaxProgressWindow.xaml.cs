/*
 * Code-behind for the NHAX progress window that only loads its XAML, so all behavior is defined
 * there.
 */
using System.Windows;
using log4net;
using NoahESDataMigratorGUI.ViewModels;
using NoahESDataMigrator;

namespace NoahESDataMigratorGUI.Views
{
    /// <summary>
    /// NHAXファイル作成進捗ウィンドウ
    /// </summary>
    public partial class NhaxProgressWindow : Window
    {
        public NhaxProgressWindow()
        {
            InitializeComponent();
        }
    }
}
