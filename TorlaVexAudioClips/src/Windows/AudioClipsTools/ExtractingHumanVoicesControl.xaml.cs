/*
 * Code-behind for the vocal extraction panel, which only loads the layout declared in its matching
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
    /// ExtractingHumanVoicesControl.xaml 的交互逻辑
    /// </summary>
    public partial class ExtractingHumanVoicesControl : UserControl
    {
        public ExtractingHumanVoicesControl()
        {
            // Named elements exist only after this returns.
            InitializeComponent();
        }
    }
}
