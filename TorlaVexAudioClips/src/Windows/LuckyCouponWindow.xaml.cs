/*
 * Coupon window code-behind that does nothing beyond loading its XAML.
 */
using System.Windows;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// LuckyCouponWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LuckyCouponWindow : Window
    {
        public LuckyCouponWindow()
        {
            InitializeComponent();
        }
    }
}
