/*
 * Code-behind for the main audio tools panel; construction only loads the layout described in its
 * XAML.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// AudioToolsMainControl.xaml 的交互逻辑
    /// </summary>
    public partial class AudioToolsMainControl : UserControl
    {
        public AudioToolsMainControl()
        {
            // Creates the markup's element tree before any use.
            InitializeComponent();
        }
    }
}
