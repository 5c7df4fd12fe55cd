/*
 * Insert dialog code-behind that loads its layout and takes the main window, as it is when the
 * dialog is built, as its Owner, keeping the dialog above that window.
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
    /// InsertWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InsertWindow : Window
    {
        public InsertWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
