using System.Windows;
using System.Windows.Controls;
using NoahESDataMigratorGUI.ViewModels;
using System.Windows.Navigation;

namespace NoahESDataMigratorGUI.Views
{
    /// <summary>
    /// ExecutionView.xaml for ログイン情報用テキストボックス
    /// </summary>
    public partial class ExecutionView : UserControl
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExecutionView()
        {
            // Both handlers below are empty, so neither the password box nor the hyperlink
            // triggers anything from code-behind.
            InitializeComponent();
        }

        /// <summary>
        /// PasswordBoxパスワード変更イベント
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ハイパーリンクイベント
        /// </summary>
        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }
    }

}
