/*
 * Code-behind for the export progress dialog, which only adjusts whether a close may proceed.
 */
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.ViewModels;
using System.ComponentModel;
using System.Windows;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// ExportProgressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExportProgressWindow : Window
    {
        public ExportProgressWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing handlers run inside base.OnClosing. Once the export is completed, any cancel
            // they set is cleared, while at other steps their decision stands.
            if (DataContext is ExportProgressWindowVM vm && vm.Step == ProgressStep.Completed)
            {
                e.Cancel = false;
            }
        }
    }
}
