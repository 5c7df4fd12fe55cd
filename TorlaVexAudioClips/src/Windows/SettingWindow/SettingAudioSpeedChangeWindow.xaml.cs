/*
 * Speed change dialog code-behind that loads its layout and makes the main window its Owner, so
 * the dialog stays above it.
 */
using TorlaVex.AudioClips.Core;
using Torlavex.UI.Utils;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingAudioSpeedChangeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingAudioSpeedChangeWindow : Window
    {
        public SettingAudioSpeedChangeWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
