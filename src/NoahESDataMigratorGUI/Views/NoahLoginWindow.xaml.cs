/*
 * Window whose code-behind only loads its XAML and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace NoahESDataMigratorGUI.Views
{
    public partial class NoahLoginWindow : Window
    {
        public NoahLoginWindow()
        {
            InitializeComponent();
        }
    }
}
