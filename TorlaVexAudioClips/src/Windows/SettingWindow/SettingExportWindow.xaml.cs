/*
 * Export settings dialog that loads its layout and has a double-click handler that selects all the
 * text in the clicked text box.
 */
using LSCore;
using Torlavex.UI.Utils;
using TorlaVex.AudioClips.ViewModels;
using TorlaVex.AudioClips.Windows.SettingWindow;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingExportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingExportWindow : Window
    {
        public SettingExportWindow()
        {
            InitializeComponent();
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The as-cast together with ?. turns the handler into a no-op when the sender is not a
            // TextBox.
            (sender as TextBox)?.SelectAll();
        }
    }
}
