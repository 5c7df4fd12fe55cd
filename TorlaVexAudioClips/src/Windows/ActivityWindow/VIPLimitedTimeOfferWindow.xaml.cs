/*
 * Promotional offer window that reports an event when it is constructed, then runs its view
 * model's startup once it has loaded.
 */
using GalaSoft.MvvmLight.Messaging;
using TorlaVex.AppCommon;
using TorlaVex.AppCommonEx;
using TorlaVex.AudioClips.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TorlaVex.AudioClips.ViewModels.Activity;

namespace TorlaVex.AudioClips.Windows.ActivityWindow;

public partial class VIPLimitedTimeOfferWindow : Window
{

    public VIPLimitedTimeOfferWindow()
    {
        InitializeComponent();

        // Fires on each construction, even if the window is never shown.
        TorlaVex.AppCommon.AppReport.Report("关闭挽留弹出", "", "");

        this.Loaded += VIPLimitedTimeOfferWindow_Loaded;
    }

    private void VIPLimitedTimeOfferWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // DataContext must already be a VIPLimitedTimeOfferVM here, or VM is null and LoadedMethod
        // throws.
        var VM = this.DataContext as VIPLimitedTimeOfferVM;
        VM.LoadedMethod();
    }
}
