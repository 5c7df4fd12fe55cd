/*
 * Code-behind for a purchase window that plays a reward flip animation on FeedClaimOverlay after
 * the window first renders. It does this only when the app-wide TorlavexApp instance reports that
 * the coupon has not been claimed.
 */
using TorlaVex.AudioClips.Vip.ViewModels;
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.Configs;
using CommonUserControlLibrary.Utils;
using TorlaVex.Models;
using CommonUserControlLibrary.Windows;
using CommonUserControlLibrary.Windows.VipUpgradeHelpers;
using Torlavex.AppBase;
using Torlavex.AppBase.Controls;
using Torlavex.AppBase.Countries;
using Torlavex.AppBase.EvritraAccount;
using Torlavex.AppBase.Pay;
using Torlavex.AppBase.Pay.Models;
using Torlavex.AppBase.Products;
using Torlavex.AppBase.Products.Models;
using Torlavex.Common.Commands;
using Torlavex.Common.Helpers;
using Torlavex.UI;
using Torlavex.UI.Utils;
using Newtonsoft.Json;
using TorlaVex.AppCommonEx;
using TorlaVex.AudioClips.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static System.Net.Mime.MediaTypeNames;
using EvritraAccountComponent;
using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using CommonUserControlLibrary.Messages;
using Torlavex.AppBase.Analysis;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// UserBuyVipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserBuyVipWindow : Window
    {
        public UserBuyVipWindow()
        {
            InitializeComponent();
            // The overlay check waits for ContentRendered so the animation starts only after the
            // window has been drawn.
            ContentRendered += MainWindow_ContentRendered;
        }

        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            // Unhooking first means the check and the animation run at most once per window, even
            // if ContentRendered is raised again.
            ContentRendered -= MainWindow_ContentRendered;

            // Dispatcher.Invoke at ApplicationIdle waits until queued work of higher priority has
            // run before it shows the reward.
            if (!TorlavexApp.Instance.IsCouponClaimed)
            {
                // 显示翻牌动画
                this.Dispatcher.Invoke(() => FeedClaimOverlay.ShowReward(), DispatcherPriority.ApplicationIdle);
            }
        }
    }
}
