/*
 * Coupon window code-behind that loads its layout and exposes the end time of the activity.
 */
using TorlaVex.AudioClips.Vip.ViewModels;
using Torlavex.AppBase;
using Torlavex.AppBase.Analysis;
using TorlaVex.AudioClips.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.Coupons
{
    /// <summary>
    /// Coupons20RMB.xaml 的交互逻辑
    /// </summary>
    public partial class Coupons20RMB : Window
    {
        public Coupons20RMB()
        {
            InitializeComponent();
        }

        private void UseDiscount_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Computed from DateTime.Now on each call, so the result moves forward with the clock; it
        /// is never null, even though the return type allows it.
        /// </summary>
        public DateTime? GetActivityEndTime()
        {
            return DateTime.Now.AddYears(99);
        }
    }
}
