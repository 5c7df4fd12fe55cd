/*
 * Prompt window for non-members whose code-behind only loads its XAML.
 */
using System.Windows;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// NonVipPromptWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NonVipPromptWindow : Window
    {
        public NonVipPromptWindow()
        {
            InitializeComponent();
        }
    }
}
