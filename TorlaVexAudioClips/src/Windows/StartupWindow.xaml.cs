/*
 * Startup window code-behind that only loads its XAML in the constructor.
 */
using System.Windows;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// StartupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StartupWindow : Window
    {
        public StartupWindow()
        {
            InitializeComponent();
        }
    }
}
