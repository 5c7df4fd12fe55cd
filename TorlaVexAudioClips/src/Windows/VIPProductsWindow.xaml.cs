/*
 * Window that lists purchasable products. Its constructor assigns a new VipProductsVM as the data
 * context, and a hyperlink handler opens each clicked link outside the application.
 */
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.Configs;
using TorlaVex.Models;
using CommonUserControlLibrary.Utils;
using Torlavex.AppBase.Analysis;
using Torlavex.AppBase.EvritraAccount;
using CommonUserControlLibrary.Windows;
using Torlavex.AppBase;
using TorlaVex.AppCommonEx;
using TorlaVex.AudioClips.ViewModels;
using TorlaVex.AudioClips.ViewModels.VIP;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Torlavex.AppBase.Products;
using Torlavex.Common;
using Torlavex.Common.Commands;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// VIPProductsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VIPProductsWindow : Window
    {
        public VIPProductsWindow()
        {
            InitializeComponent();
            DataContext = new VipProductsVM();
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            string navigateUri = e.Uri.AbsoluteUri;
            // On .NET Framework, a ProcessStartInfo holding only a URL uses shell execution, so
            // the address opens in the system's default browser.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(navigateUri));
            // Marking the event handled stops WPF from also trying to navigate to the link itself.
            e.Handled = true;
        }
    }
}
