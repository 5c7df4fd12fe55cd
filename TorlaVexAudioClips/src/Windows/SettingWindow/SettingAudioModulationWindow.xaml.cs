/*
 * Voice change dialog code-behind that loads its layout and sets the current main window as Owner,
 * keeping the dialog in front of that window.
 */
using LSCore;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor;
using Torlavex.UI.Utils;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingAudioModulationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingAudioModulationWindow : Window
    {
        public SettingAudioModulationWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
