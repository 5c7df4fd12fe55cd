/*
 * Code-behind that only loads this window's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// VIPRetentionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VIPRetentionWindow : Window
    {
        public VIPRetentionWindow()
        {
            InitializeComponent();
        }
    }
}
