/*
 * Export dialog code-behind that loads its layout and makes the application's main window its
 * Owner, so the dialog stays above that window and closes with it.
 */
using TorlaVex.AudioClips.Core.Editor;
using Torlavex.UI.Utils;
using Microsoft.Win32;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using LSCore;
using System.Windows.Forms;
using Torlavex.Common;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// ExportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExportWindow : Window
    {
        public ExportWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
