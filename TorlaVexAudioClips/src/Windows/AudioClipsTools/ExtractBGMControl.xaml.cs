/*
 * Code-behind for the background-music extraction panel; the constructor only loads the layout
 * from its XAML markup.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// ExtractBGMControl.xaml 的交互逻辑
    /// </summary>
    public partial class ExtractBGMControl : UserControl
    {
        public ExtractBGMControl()
        {
            // Named elements exist only after this call.
            InitializeComponent();
        }
    }
}
