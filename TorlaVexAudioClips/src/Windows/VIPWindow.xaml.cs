/*
 * Modal purchase dialog that reports its outcome through DialogResult. Buy-now returns true and
 * confirming the leave prompt returns false. The close button only reveals the leave prompt, and
 * the not-leave button collapses it again so the dialog stays open.
 */
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.Configs;
using TorlaVex.AppCommon.DB;
using TorlaVex.Models;
using CommonUserControlLibrary.Utils;
using Torlavex.AppBase.Analysis;
using Torlavex.AppBase.Controls;
using Torlavex.AppBase.EvritraAccount;
using CommonUserControlLibrary.Windows;
using Torlavex.AppBase;
using TorlaVex.AppCommonEx;
using TorlaVex.AudioClips.ViewModels;
using TorlaVex.AudioClips.ViewModels.VIP;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// VIPWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VIPWindow : Window
    {
        /// <summary>
        /// Settable by callers; nothing in this file assigns it.
        /// </summary>
        public PayItem CurrentItem { get; set; }
        public VIPWindow()
        {
            InitializeComponent();
        }
        private void Close_Button_Click(object sender, RoutedEventArgs e)
        {
            LeaveTipBorder.Visibility = Visibility.Visible;
        }
        private void NotLeave_Button_Click(object sender, RoutedEventArgs e)
        {
            LeaveTipBorder.Visibility = Visibility.Collapsed;
        }
        private void Leave_Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return false.
            DialogResult = false;
        }
        private async void BuyNow_Button_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentItem != null)
            {
            }
            // ShowDialog returns true to the caller.
            DialogResult = true;
        }
    }
}
