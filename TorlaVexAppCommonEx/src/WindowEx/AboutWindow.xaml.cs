/*
 * Fills in the about window's two hyperlinks once the window has loaded, and opens whichever one
 * is clicked through the shell, so the default handler for that address shows the page.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.Helpers;

namespace TorlaVex.AppCommonEx.WindowEx
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            Loaded += AboutWindow_Loaded;
        }

        private void AboutWindow_Loaded(object sender, RoutedEventArgs e)
        {
            PrivacyPolicy.NavigateUri = new System.Uri("https://policy.example/privacy_policy/policy_windows_cn.html");
            UserAgreement.NavigateUri = new System.Uri("https://policy.example/privacy_policy/protocol_windows_cn.html");
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Both hyperlinks route here, and the target comes from the event's Uri, which is the
            // NavigateUri assigned on load.
            Process.Start(e.Uri.ToString());
        }
    }
}
