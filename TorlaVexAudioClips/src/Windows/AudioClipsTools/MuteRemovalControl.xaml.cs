/*
 * Code-behind for the silence removal panel, whose constructor only loads the layout defined in
 * its XAML.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// MuteRemovalControl.xaml 的交互逻辑
    /// </summary>
    public partial class MuteRemovalControl : UserControl
    {
        public MuteRemovalControl()
        {
            // Named elements exist only once this has run.
            InitializeComponent();
        }
    }
}
