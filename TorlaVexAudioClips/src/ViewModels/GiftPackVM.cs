/*
 * Drives a promotion panel of companion apps. Init fills a bound list of app cards chosen by a
 * function id, while a separate banner cycles through a fixed list of slides, one at a time, on a
 * DispatcherTimer. OpenAppUrlCommand opens the link of whichever slide is showing. All images come
 * from pack URIs through GetBitImageSource, which yields null instead of throwing when an image
 * cannot be created.
 */
using Torlavex.AppBase;
using TorlaVexUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// One card in the list; validity and original price are display strings, not parsed values.
    /// </summary>
    public class GiftPackModel
    {
        public ImageSource AppIcon { get; set; }
        public string AppName { get; set; }
        public string AppDesc { get; set; }
        public string AppValidityDate { get; set; }
        public string AppOriginalPrice { get; set; }
        public string AppUrl { get; set; }
    }
    /// <summary>
    /// One banner slide: a background image and the link that OpenAppUrlCommand opens while this
    /// slide is current.
    /// </summary>
    public class AppImageAndUrlModel
    {
        public ImageSource AppDescBg { get; set; }
        public string AppUrl { get; set; }
    }
    public class GiftPackVM : UIVm
    {
        /// <summary>
        /// Filled only by Init. It is registered with this view model as the lock object, so WPF
        /// bindings accept changes made from other threads.
        /// </summary>
        public ObservableCollection<GiftPackModel> GiftPackAppList { get; } = new ObservableCollection<GiftPackModel>();
        /// <summary>
        /// Created on the constructing thread's dispatcher, so Timer_Tick and its changes to
        /// CurrentModel run on that thread.
        /// </summary>
        DispatcherTimer timer;
        public GiftPackVM()
        {
            BindingOperations.EnableCollectionSynchronization(GiftPackAppList, this);
            // The slides are loaded before the timer starts, so the first tick always finds
            // entries to show.
            GetAppImageAndUrlModels();
            timer = new DispatcherTimer();
            // The first tick comes after one second so a banner appears quickly; Timer_Tick then
            // switches to five seconds.
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            timer.Start();
        }
        /// <summary>
        /// Appends the card set for the given id, and any other id adds nothing. The list is not
        /// cleared first, so a second call with a known id adds a second copy of every card.
        /// </summary>
        public void Init(string functionId)
        {
            switch (functionId)
            {
                // Each case adds the same eight apps in the same order; the four ids differ in
                // validity text, price strings and some descriptions.
                case "0508":
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/mindmaker.ico"), AppName = "思创脑图", AppDesc = "制作思维导图", AppValidityDate = "一年", AppOriginalPrice = "79", AppUrl = "https://mindmaker.apps.example/mindMaker/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Screen.ico"), AppName = "录屏君", AppDesc = "录制清晰视频", AppValidityDate = "一年", AppOriginalPrice = "105", AppUrl = "https://software.apps.example/ScreenRecorder_v4/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/pdfConvert.ico"), AppName = "PDF转换器", AppDesc = "支持pdf转word等", AppValidityDate = "一年", AppOriginalPrice = "70", AppUrl = "https://software.apps.example/PDFConverter_v5/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/fullformatconverter.ico"), AppName = "全能格式转换器", AppDesc = "支持各种格式的转换", AppValidityDate = "一年", AppOriginalPrice = "79", AppUrl = "https://software.apps.example/AllConverter_v1/index.html" });
                    // The card for the host app itself carries an empty AppUrl, unlike the other
                    // seven.
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/AudioClips.ico"), AppName = "音频剪辑(本产品)", AppDesc = "支持音视频剪辑", AppValidityDate = "一年", AppOriginalPrice = "64", AppUrl = "" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Zip.ico"), AppName = "zip解压缩", AppDesc = "解压缩文件", AppValidityDate = "一年", AppOriginalPrice = "30", AppUrl = "https://software.apps.example/Zips_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Cleaner.ico"), AppName = "C盘清理大师", AppDesc = "C盘瘦身", AppValidityDate = "一年", AppOriginalPrice = "79", AppUrl = "https://software.apps.example/CleanMaster_v1/index.html " });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/wallpaper.ico"), AppName = "元壁纸", AppDesc = "精美壁纸", AppValidityDate = "一年", AppOriginalPrice = "20", AppUrl = "https://software.apps.example/WallPaper_v1/index.html " });
                    break;
                // Same apps as "0508", with a permanent validity instead of one year and different
                // prices.
                case "0509":
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/mindmaker.ico"), AppName = "思创脑图", AppDesc = "制作思维导图", AppValidityDate = "永久", AppOriginalPrice = "99", AppUrl = "https://mindmaker.apps.example/mindMaker/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Screen.ico"), AppName = "录屏君", AppDesc = "录制清晰视频", AppValidityDate = "永久", AppOriginalPrice = "106", AppUrl = "https://software.apps.example/ScreenRecorder_v4/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/pdfConvert.ico"), AppName = "PDF转换器", AppDesc = "支持pdf转word", AppValidityDate = "永久", AppOriginalPrice = "78", AppUrl = "https://software.apps.example/PDFConverter_v5/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/fullformatconverter.ico"), AppName = "全能格式转换器", AppDesc = "支持各种格式的转换", AppValidityDate = "永久", AppOriginalPrice = "99", AppUrl = "https://software.apps.example/AllConverter_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/AudioClips.ico"), AppName = "音频剪辑(本产品)", AppDesc = "支持音视频剪辑", AppValidityDate = "永久", AppOriginalPrice = "79", AppUrl = "" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Zip.ico"), AppName = "zip解压缩", AppDesc = "解压缩文件", AppValidityDate = "永久", AppOriginalPrice = "40", AppUrl = "https://software.apps.example/Zips_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Cleaner.ico"), AppName = "C盘清理大师", AppDesc = "C盘瘦身", AppValidityDate = "永久", AppOriginalPrice = "99", AppUrl = "https://software.apps.example/CleanMaster_v1/index.html " });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/wallpaper.ico"), AppName = "元壁纸", AppDesc = "精美壁纸", AppValidityDate = "永久", AppOriginalPrice = "36", AppUrl = "https://software.apps.example/WallPaper_v1/index.html " });
                    break;
                // Same one-year validity as "0508" but with different prices.
                case "0513":
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/mindmaker.ico"), AppName = "思创脑图", AppDesc = "制作思维导图", AppValidityDate = "一年", AppOriginalPrice = "99", AppUrl = "https://mindmaker.apps.example/mindMaker/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Screen.ico"), AppName = "录屏君", AppDesc = "录制清晰视频", AppValidityDate = "一年", AppOriginalPrice = "125", AppUrl = "https://software.apps.example/ScreenRecorder_v4/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/pdfConvert.ico"), AppName = "PDF转换器", AppDesc = "支持pdf转word等", AppValidityDate = "一年", AppOriginalPrice = "90", AppUrl = "https://software.apps.example/PDFConverter_v5/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/fullformatconverter.ico"), AppName = "全能格式转换器", AppDesc = "支持各种格式的转换", AppValidityDate = "一年", AppOriginalPrice = "99", AppUrl = "https://software.apps.example/AllConverter_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/AudioClips.ico"), AppName = "音频剪辑(本产品)", AppDesc = "支持音视频剪辑", AppValidityDate = "一年", AppOriginalPrice = "88", AppUrl = "" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Zip.ico"), AppName = "zip解压缩", AppDesc = "解压缩文件", AppValidityDate = "一年", AppOriginalPrice = "50", AppUrl = "https://software.apps.example/Zips_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Cleaner.ico"), AppName = "C盘清理大师", AppDesc = "C盘瘦身", AppValidityDate = "一年", AppOriginalPrice = "99", AppUrl = "https://software.apps.example/CleanMaster_v1/index.html " });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/wallpaper.ico"), AppName = "元壁纸", AppDesc = "精美壁纸", AppValidityDate = "一年", AppOriginalPrice = "40", AppUrl = "https://software.apps.example/WallPaper_v1/index.html " });
                    break;
                // Permanent validity with the prices for this id.
                case "0514":
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/mindmaker.ico"), AppName = "思创脑图", AppDesc = "制作思维导图", AppValidityDate = "永久", AppOriginalPrice = "139", AppUrl = "https://mindmaker.apps.example/mindMaker/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Screen.ico"), AppName = "录屏君", AppDesc = "录制清晰视频", AppValidityDate = "永久", AppOriginalPrice = "146", AppUrl = "https://software.apps.example/ScreenRecorder_v4/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/pdfConvert.ico"), AppName = "PDF转换器", AppDesc = "支持pdf转word", AppValidityDate = "永久", AppOriginalPrice = "118", AppUrl = "https://software.apps.example/PDFConverter_v5/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/fullformatconverter.ico"), AppName = "全能格式转换器", AppDesc = "支持各种格式的转换", AppValidityDate = "永久", AppOriginalPrice = "139", AppUrl = "https://software.apps.example/AllConverter_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/AudioClips.ico"), AppName = "音频剪辑(本产品)", AppDesc = "支持音视频剪辑", AppValidityDate = "永久", AppOriginalPrice = "118", AppUrl = "" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Zip.ico"), AppName = "zip解压缩", AppDesc = "解压缩文件", AppValidityDate = "永久", AppOriginalPrice = "80", AppUrl = "https://software.apps.example/Zips_v1/index.html" });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/Cleaner.ico"), AppName = "C盘清理大师", AppDesc = "C盘瘦身", AppValidityDate = "永久", AppOriginalPrice = "139", AppUrl = "https://software.apps.example/CleanMaster_v1/index.html " });
                    GiftPackAppList.Add(new GiftPackModel() { AppIcon = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Icon/wallpaper.ico"), AppName = "元壁纸", AppDesc = "精美壁纸", AppValidityDate = "永久", AppOriginalPrice = "76", AppUrl = "https://software.apps.example/WallPaper_v1/index.html " });
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the current slide's link through the shell, so the system's default handler for
        /// the link starts. CurrentModel is set from the first timer tick onward; before it, there is
        /// no link to open.
        /// </summary>
        private void OpenAppUrl()
        {
            if (CurrentModel == null) return;
            Process.Start(new ProcessStartInfo(CurrentModel.AppUrl));
        }
        public ICommand OpenAppUrlCommand => EnsureCommand(OpenAppUrl);
        private ImageSource _imagePath;
        public ImageSource ImagePath
        {
            get => _imagePath;
            set => SetValue(ref _imagePath, value);
        }
        private AppImageAndUrlModel _currentModel;
        public AppImageAndUrlModel CurrentModel
        {
            get => _currentModel;
            set => SetValue(ref _currentModel, value);
        }

        /// <summary>
        /// Banner slides in display order, filled once by the constructor.
        /// </summary>
        List<AppImageAndUrlModel> listModel = new List<AppImageAndUrlModel>();
        /// <summary>
        /// Position of the next slide to show, kept in 0..Count-1 by Timer_Tick.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Shows the slide at index and then advances with wrap-around. With the eight slides
        /// loaded here, ticks show 0, 1, ..., 7; after 7, index becomes 8, which exceeds Count - 1
        /// = 7, so it resets to 0.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Set on every tick, so only the first interval is one second and every later one is
            // five.
            timer.Interval = TimeSpan.FromSeconds(5);
            CurrentModel = listModel[index];
            index++;
            if (index > (listModel.Count - 1))
            {
                index = 0;
            }
        }

        /// <summary>
        /// Loads the image from the URI between BeginInit and EndInit. An exception from an invalid
        /// URI or from initialization returns null, so the bound card or banner shows no image
        /// instead of crashing.
        /// </summary>
        public BitmapImage GetBitImageSource(string path)
        {
            try
            {
                BitmapImage BmpImage = new BitmapImage();
                BmpImage.BeginInit();
                BmpImage.UriSource = new Uri(path);
                BmpImage.EndInit();
                return BmpImage;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds the eight banner slides in rotation order. It appends without clearing, so
        /// calling it again after the constructor would show each slide twice per cycle.
        /// </summary>
        public void GetAppImageAndUrlModels()
        {
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/思创脑图banner@2x.png"), AppUrl = "https://mindmaker.apps.example/mindMaker/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/录屏君banner@2x.png"), AppUrl = "https://software.apps.example/ScreenRecorder_v4/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/PDF转换器banner@2x.png"), AppUrl = "https://software.apps.example/PDFConverter_v5/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/全能格式转换器banner@2x.png"), AppUrl = "https://software.apps.example/AllConverter_v1/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/音频剪辑banner@2x.png"), AppUrl = "https://software.apps.example/AudioClip_v1/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/zip解压缩banner@2x.png"), AppUrl = "https://software.apps.example/Zips_v1/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/c盘清理大师banner@2x.png"), AppUrl = "https://software.apps.example/CleanMaster_v1/index.html" });
            listModel.Add(new AppImageAndUrlModel() { AppDescBg = GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/AppDescBg/元壁纸banner@2x.png"), AppUrl = "https://software.apps.example/WallPaper_v1/index.html" });
        }
    }
}
