/*
 * Feedback window code-behind that only loads its XAML in the constructor.
 */
using TorlaVex.AudioClips.ViewModels;
using System.Windows;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// FeedbackWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackWindow : Window
    {
        public FeedbackWindow()
        {
            InitializeComponent();
        }
    }
}
