using TorlaVex.AudioClips.Core;
using Torlavex.UI.Utils;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingPitchShiftWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingPitchShiftWindow : Window
    {
        public SettingPitchShiftWindow()
        {
            InitializeComponent();
        }
    }
}
