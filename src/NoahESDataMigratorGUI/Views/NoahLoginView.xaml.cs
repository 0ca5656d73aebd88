using System.Windows;
using System.Windows.Controls;
using NoahESDataMigratorGUI.ViewModels;

namespace NoahESDataMigratorGUI.Views
{
    /// <summary>
    /// Noahマスタログイン情報入力ビュー
    /// </summary>
    public partial class NoahLoginView : UserControl
    {
        // <summary>
        /// コンストラクタ
        /// </summary>
        public NoahLoginView()
        {
            // PasswordBox.Password cannot be data-bound, so the PasswordChanged handler below
            // hands the typed value to the view model.
            InitializeComponent();
        }

        // <summary>
        // PasswordBoxパスワード変更イベント
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is NoahLoginViewModel viewModel)
            {
                viewModel.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
