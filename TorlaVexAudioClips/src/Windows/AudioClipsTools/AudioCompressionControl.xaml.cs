/*
 * Code-behind for the AudioCompression panel; construction only loads the layout from the paired XAML,
 * which sets its view model as DataContext.
 */
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    public partial class AudioCompressionControl : UserControl
    {
        public AudioCompressionControl()
        {
            InitializeComponent();
        }
    }
}
