using System.Diagnostics;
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
            // The hyperlink opens its target; the password box handler below is empty.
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
            Process.Start(e.Uri.AbsoluteUri);
        }
    }

}
