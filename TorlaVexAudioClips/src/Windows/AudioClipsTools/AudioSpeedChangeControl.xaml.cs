/*
 * Code-behind for the speed change panel, whose constructor just loads the layout defined in the
 * paired XAML markup.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// AudioSpeedChangeControl.xaml 的交互逻辑
    /// </summary>
    public partial class AudioSpeedChangeControl : UserControl
    {
        public AudioSpeedChangeControl()
        {
            // Named elements exist only once this has run.
            InitializeComponent();
        }
    }
}
