/*
 * Code-behind for the volume adjustment panel, which only loads the layout defined in its paired
 * XAML file.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// VolumeAdjustingControl.xaml 的交互逻辑
    /// </summary>
    public partial class VolumeAdjustingControl : UserControl
    {
        public VolumeAdjustingControl()
        {
            // Named elements stay null until this returns.
            InitializeComponent();
        }
    }
}
