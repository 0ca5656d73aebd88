using System.Windows;
using System.Windows.Controls;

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
            // PasswordBox.Password cannot be data-bound, and the PasswordChanged handler below
            // does nothing with the typed value.
            InitializeComponent();
        }

        // <summary>
        // PasswordBoxパスワード変更イベント
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
        }
    }
}
