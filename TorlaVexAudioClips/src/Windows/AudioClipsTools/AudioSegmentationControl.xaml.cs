/*
 * Code-behind for the audio splitting panel; the constructor only loads the layout declared in its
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
    /// AudioSegmentationControl.xaml 的交互逻辑
    /// </summary>
    public partial class AudioSegmentationControl : UserControl
    {
        public AudioSegmentationControl()
        {
            // Builds the element tree; named elements stay null until this returns.
            InitializeComponent();
        }
    }
}
