/*
 * Code-behind for the AudioModulation panel; construction only loads the layout from the paired XAML,
 * which sets its view model as DataContext.
 */
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    public partial class AudioModulationControl : UserControl
    {
        public AudioModulationControl()
        {
            InitializeComponent();
        }
    }
}
