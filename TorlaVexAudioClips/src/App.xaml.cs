/*
 * The WPF application class that TorlavexAppCore<App> is built on. Its resources (App.xaml) hold
 * the strings and styles the windows look up through GetXamlResources and StaticResource.
 */
using System.Windows;

namespace TorlaVex.AudioClips
{
    public partial class App : Application
    {
    }
}
