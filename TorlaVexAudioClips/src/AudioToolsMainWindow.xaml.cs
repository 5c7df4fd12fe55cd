/*
 * Hosts the main tool window. The constructor binds a new AudioToolsMainViewModel, and on Loaded
 * the window takes its title from app resources according to the publish platform. Choosing a
 * language reapplies it and rebuilds the view model's three tool lists. Logout is handed to the
 * shared account's logout command.
 */
using Torlavex.Models.App;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace TorlaVex.AudioClips
{
    /// <summary>
    /// AudioToolsMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AudioToolsMainWindow : Window
    {
        public AudioToolsMainWindow()
        {
            InitializeComponent();
            DataContext = new AudioToolsMainViewModel();
            Loaded += AudioToolsMainWindow_Loaded;
        }

        private void AudioToolsMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Either of the two listed platform values selects the alternate title key, and every
            // other platform uses WindowsTitle; a missing resource key gives an empty title.
            if (Torlavex.AppBase.AppManager.Current.AppInfo.Platform == PublishPlatform.Torlavex_360
                || Torlavex.AppBase.AppManager.Current.AppInfo.Platform == PublishPlatform.Torlavex_360_V2)
            {
                Title = GetXamlResources.GetXamlString("WindowsTitle360");
            }
            else
            {
                Title = GetXamlResources.GetXamlString("WindowsTitle");
            }
            if (Torlavex.AppBase.AppManager.Current.AppInfo.Platform == PublishPlatform.MelmefenTech)
            {
                tutorial.Visibility = Visibility.Collapsed;
            }
        }

        private void menuBorder_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            menuBtn.IsChecked = false;
        }

        private void Current_OnSelectedName(string obj)
        {
            Service.LanguageHelper.SetLanguage(obj);

            // This relies on DataContext still being the view model set in the constructor. The
            // three collections are emptied before CreateSource, so it starts from empty lists.
            var vm = DataContext as AudioToolsMainViewModel;

            vm.AudioConverterSource.Clear();
            vm.AudioProcessSource.Clear();
            vm.AIProcessSource.Clear();

            vm.CreateSource();
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            Torlavex.AppBase.AppManager.Current.Account.LogoutCommand.Execute(null);
        }
    }
}
