/*
 * Code-behind for the complaint window that only builds its XAML content; input checks and
 * submission live in ComplaintSuggestionViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using HandyControl.Controls;
using HandyControl.Data;

namespace TorlaVex.AppCommonEx.WindowEx
{
    /// <summary>
    /// ComplaintSuggestion.xaml 的交互逻辑
    /// </summary>
    public partial class ComplaintSuggestionView : System.Windows.Window
    {
        public ComplaintSuggestionView()
        {
            InitializeComponent();
        }
    }
}
