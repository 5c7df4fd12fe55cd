/*
 * Window holding an image element and owned by the application's main window, so it stays above
 * that window and is minimized and closed along with it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TorlaVex.AppCommonEx.WindowEx
{
    /// <summary>
    /// CustomerServiceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerServiceWindow : Window
    {
        public CustomerServiceWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Loaded += CustomerServiceWindow_Loaded;
        }

        private void CustomerServiceWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
