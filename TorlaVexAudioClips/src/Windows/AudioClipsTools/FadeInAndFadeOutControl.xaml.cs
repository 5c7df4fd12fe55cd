/*
 * Code-behind for the fade in and fade out panel; construction only loads the layout from the
 * paired XAML.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// FadeInAndFadeOutControl.xaml 的交互逻辑
    /// </summary>
    public partial class FadeInAndFadeOutControl : UserControl
    {
        public FadeInAndFadeOutControl()
        {
            // Builds the element tree that the markup describes.
            InitializeComponent();
        }
    }
}
