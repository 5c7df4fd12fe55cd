/*
 * Replace dialog code-behind that loads its layout and sets Application.Current.MainWindow as its
 * Owner, so it stays on top of that window and is minimised with it.
 */
using TorlaVex.AudioClips.Core.Editor;
using Torlavex.UI.Utils;
using Microsoft.Win32;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.ViewModels;
using Torlavex.AppBase.Analysis;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// ReplaceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReplaceWindow : Window
    {
        public ReplaceWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
