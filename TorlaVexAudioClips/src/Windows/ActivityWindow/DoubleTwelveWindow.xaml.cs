/*
 * Code-behind for a promotional activity window; its constructor only loads the layout declared in
 * XAML.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AppCommonEx;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TorlaVex.AudioClips.ViewModels.Activity;

namespace TorlaVex.AudioClips.Windows.ActivityWindow;

/// <summary>
/// DoubleTwelveWindow.xaml 的交互逻辑
/// </summary>
public partial class DoubleTwelveWindow : Window
{
    public DoubleTwelveWindow()
    {
        // Builds the window's element tree from the markup before it is shown.
        InitializeComponent();
    }
}
