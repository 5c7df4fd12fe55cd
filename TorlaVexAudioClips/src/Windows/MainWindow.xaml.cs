/*
 * A secondary main window whose only behaviour is applying a chosen language through
 * LanguageHelper. Unlike AudioToolsMainWindow, it does not rebuild any tool lists afterwards.
 */
using TorlaVex.AudioClips.ViewModels;
using System;
using System.Windows;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
        private void win_ContentRendered(object sender, EventArgs e)
        {
        }
        private void Current_OnSelectedName(string obj)
        {
            Service.LanguageHelper.SetLanguage(obj);
        }
    }
}
