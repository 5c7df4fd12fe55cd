using TorlaVex.AudioClips.Core;
using Torlavex.UI.Utils;
using TorlaVex.AudioClips.ViewModels;
using Torlavex.AppBase.Analysis;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingVolumeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingVolumeWindow : Window
    {
        public SettingVolumeWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
