/*
 * Code-behind for the audio clip editor page; the layout and its AudioClipViewModel come from the
 * paired XAML markup.
 */
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// AudioClipControl.xaml 的交互逻辑
    /// </summary>
    public partial class AudioClipControl : UserControl
    {
        public AudioClipControl()
        {
            InitializeComponent();
        }
    }
}
