/*
 * Background music dialog code-behind that loads its layout and sets the application's main window
 * as Owner, so the dialog stays over that window and closes with it.
 */
using TorlaVex.AudioClips.Core;
using Torlavex.UI.Utils;
using Microsoft.Win32;
using TorlaVex.AudioClips.ViewModels;
using Torlavex.AppBase.Analysis;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingBGMWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingBGMWindow : Window
    {
        public SettingBGMWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
