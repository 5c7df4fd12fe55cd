/*
 * Code-behind for the vocal removal panel; its constructor only loads the layout declared in the
 * XAML markup.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorlaVex.AudioClips.Windows.AudioClipsTools
{
    /// <summary>
    /// RemoveVocalsControl.xaml 的交互逻辑
    /// </summary>
    public partial class RemoveVocalsControl : UserControl
    {
        public RemoveVocalsControl()
        {
            // Builds the markup's element tree.
            InitializeComponent();
        }
    }
}
