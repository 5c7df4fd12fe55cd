/*
 * Coupon window code-behind that loads its XAML and binds a new UninstallCouponVM as its data
 * context, so each window gets its own view model instance.
 */
using TorlaVex.AudioClips.ViewModels.VIP;
using System.Windows;
using System.Windows.Navigation;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// UninstallCouponWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UninstallCouponWindow : Window
    {
        public UninstallCouponWindow()
        {
            InitializeComponent();
            DataContext = new UninstallCouponVM();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }
    }
}
