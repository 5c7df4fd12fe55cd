/*
 * Cover dialog code-behind that only loads its layout; it sets no Owner, so ownership is left to
 * the code that opens it.
 */
using TorlaVex.AudioClips.Core;
using Torlavex.UI.Utils;
using Microsoft.Win32;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingCoverWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingCoverWindow : Window
    {
        public SettingCoverWindow()
        {
            InitializeComponent();
        }
    }
}
