/*
 * Runs a limit prompt whose constructor flag collapses both buttons; each click handler logs its
 * choice through AppReport before acting, and only the trial path sets DialogResult, so ShowDialog
 * returns true for trial and false after the store path.
 */
using TorlaVex.AppCommon;
using Torlavex.AppBase;
using System.Windows;

namespace TorlaVex.AudioClips.Controls
{
    /// <summary>
    /// 蒙板界面
    /// </summary>
    public partial class MoreBenefitUserControl : Window
    {
        public MoreBenefitUserControl(bool isVipEntry)
        {
            InitializeComponent();
            if (isVipEntry)
            {
                btnOpenVip.Visibility = System.Windows.Visibility.Collapsed;
                TryUseBtn.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void BtnOpenVip_Click(object sender, RoutedEventArgs e)
        {
            AppReport.Report("限制弹窗", "开通会员");
            AppManager.Current.Payment.OpenGoodsWindow(App.Current.MainWindow);
            Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            AppReport.Report("限制弹窗", "继续试用");
            // Setting DialogResult requires the window to have been opened with ShowDialog.
            DialogResult = true;
            Close();
        }
    }
}
