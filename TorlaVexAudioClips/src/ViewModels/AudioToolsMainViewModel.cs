/*
 * Drives the main window of the audio toolkit by swapping CurrentControl between one shared home
 * page and a newly built tool control. AudioToolType, CurrentToolClassifyModel and IsShowBgImg are
 * kept in step with that choice. CreateSource fills three bindable tool lists, and each entry
 * carries the AudioToolType that later selects which control opens. The remaining commands hand
 * off to AppManager.Current services for account, payment, about, developer and complaint or
 * feedback windows. Loaded chooses one of three auto-login paths from the app's publish platform.
 */
using GalaSoft.MvvmLight.CommandWpf;
using HandyControl.Controls;
using TorlaVex.AppCommon;
using TorlaVex.AudioClips.Controls;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Windows.AudioClipsTools;
using Torlavex.AppBase;
using Torlavex.AppBase.Account;
using Torlavex.AppBase.Common;
using Torlavex.AppBase.EvritraAccount;
using TorlaVexUI;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// Bound state changes go through UIVm's SetValue or OnPropertiesChanged so the view refreshes,
    /// and every command property is built through UIVm's EnsureCommand.
    /// </summary>
    internal class AudioToolsMainViewModel : UIVm
    {
        private Dialog dialog;
        /// <summary>
        /// Starts at None, the same value ReturnHomePage restores, so None marks the state where no
        /// tool is open and the home page is shown.
        /// </summary>
        private AudioToolType _audioToolType = AudioToolType.None;
        public UserControl _currentControl;
        public AudioToolClassifyModel _currentToolClassifyModel;
       
        /// <summary>
        /// The constructor fills these lists through CreateSource.
        /// </summary>
        public ObservableCollection<AudioToolClassifyModel> AudioConverterSource { get; set; } = new ObservableCollection<AudioToolClassifyModel>();
        public ObservableCollection<AudioToolClassifyModel> AudioProcessSource { get; set; } = new ObservableCollection<AudioToolClassifyModel>();
        public ObservableCollection<AudioToolClassifyModel> AIProcessSource { get; set; } = new ObservableCollection<AudioToolClassifyModel>();
        /// <summary>
        /// Starts true to match the home page that the constructor shows first;
        /// AudioToolSelectChanged sets it false and ReturnHomePage sets it back to true.
        /// </summary>
        private bool _isShowBgImg = true;
        public AudioToolsMainViewModel()
        {
            // The home page is built once and reused, so going back home shows the same instance
            // with its state kept, while every tool control is created anew on each selection.
            HomePage = new AudioToolsMainControl();
            CurrentControl = HomePage;
            CreateSource();
        }
        public ICommand AudioToolChangeCommand => EnsureCommand<AudioToolClassifyModel>(AudioToolChange);
        public ICommand CloseCommand => EnsureCommand<Window>(Close);
        public ICommand AudioToolSelectCommand => EnsureCommand<AudioToolType>(AudioToolSelectChanged);
        public ICommand OpenVIPWindowCommand => EnsureCommand(OpenVIPWindow);
        public ICommand OpenUserInfoOrLoginCommand => EnsureCommand(OpenUserInfoOrLogin);

        /// <summary>
        /// Ends the whole application through Application.Current.Shutdown, so every open window
        /// closes, not only the one passed in by the command.
        /// </summary>
        private void Close(Window window)
        {
            Application.Current.Shutdown();
        }
        /// <summary>
        /// A signed-in user gets the user window owned by the main window; otherwise the account's
        /// login flow is awaited. Nothing follows the await, so no state here changes after login
        /// completes.
        /// </summary>
        public async void OpenUserInfoOrLogin()
        {
            if (AppManager.Current.Account.IsLogin)
            {
                AppManager.Current.Account.ShowUserWindow(Application.Current.MainWindow);
            }
            else
            {                
                await AppManager.Current.Account.LoginAsync();
            }
        }
        private void OpenVIPWindow()
        {
            AppManager.Current.Payment.OpenGoodsWindow(Application.Current.MainWindow);
        }
        public ICommand OpenHelpCommand => EnsureCommand(OpenHelp);
        private void OpenHelp()
        {
            try
            {
                string url = $"https://help.example/AudioClipHelp/index.html";
                // On .NET Framework, Process.Start with a URL string goes through the shell, which
                // normally opens the default browser. The empty catch swallows any launch failure,
                // so the help command never raises an error to the UI.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch
            {
            }

        }
        public ICommand OpenComplaintsWindowCommand => EnsureCommand<string>(OpenComplaintsWindow);
        /// <summary>
        /// obj selects the form: "0" is a complaint and "1" is feedback, while any other string or
        /// null does nothing. Each form keeps its own key in FrequencyController, so the two daily
        /// limits are counted apart.
        /// </summary>
        private void OpenComplaintsWindow(string obj)
        {
            if (obj == "0")
            {
                // A result of 0 days since the last recorded trigger blocks a second opening on
                // the same day. For example, after a complaint opens today, another click today
                // gets 0 and only shows the notice, and a click the next day gets 1 and opens the
                // window again.
                bool alreadyTriggeredToday = FrequencyController.Instance.GetDaysSinceLastTrigger("ComplaintDateTime") == 0;
                if (alreadyTriggeredToday)
                {
                    CUI.ShowNoticeMessageBox("提示", "您今天的投诉已受理，请等待处理结果");
                }
                else
                {
                    AppManager.Current.OpenComplaintsWindow(Application.Current.MainWindow);
                    // The trigger is recorded right after the open call, whatever the user does in
                    // the window, so merely opening the form uses up that day's turn.
                    FrequencyController.Instance.MarkTriggered("ComplaintDateTime");
                }
            }
            else if (obj == "1")
            {
                bool alreadyTriggeredToday = FrequencyController.Instance.GetDaysSinceLastTrigger("OpinionDateTime") == 0;
                if (alreadyTriggeredToday)
                {
                    CUI.ShowNoticeMessageBox("提示", "今日已提交过意见反馈，感谢您的建议～");
                }
                else
                {
                    AppManager.Current.OpenFeedbackWindow(Application.Current.MainWindow);
                    // Same rule as the complaint branch, recorded under the separate
                    // "OpinionDateTime" key.
                    FrequencyController.Instance.MarkTriggered("OpinionDateTime");
                }
            }
        }
        public ICommand OpenAboutWindowCommand => EnsureCommand(OpenAboutWindow);
        private void OpenAboutWindow()
        {
            AboutEx.OpenAboutWindowV2(AppManager.Current.Account, Application.Current.MainWindow);
        }
        public ICommand ConsoleCommand => EnsureCommand(ConsoleWindow);
        public void ConsoleWindow()
        {
            AppManager.Current.OpenDevWindow();
        }
        public ICommand LoadedCommand => EnsureCommand(Loaded);
        public ICommand ReturnHomePageCommand => EnsureCommand(ReturnHomePage);
        /// <summary>
        /// Holds the tool currently open; ReturnHomePage resets it to None, and both selection
        /// methods set it before the control is replaced.
        /// </summary>
        public AudioToolType AudioToolType
        {
            get => _audioToolType;
            set => SetValue(ref _audioToolType, value);
        }
        private UserControl AudioToolsMainControl { get; set; } = null;
        public UserControl CurrentControl
        {
            get => _currentControl;
            set => SetValue(ref _currentControl, value);
        }
        public AudioToolClassifyModel CurrentToolClassifyModel
        {
            get => _currentToolClassifyModel;
            set => SetValue(ref _currentToolClassifyModel, value);
        }

        /// <summary>
        /// Opens a tool from a list entry. model must not be null, because model.TooType is read
        /// right after CurrentToolClassifyModel has already been set. Unlike
        /// AudioToolSelectChanged, this method does not change IsShowBgImg.
        /// </summary>
        private void AudioToolChange(AudioToolClassifyModel model)
        {
            CurrentToolClassifyModel = model;
            AudioToolType = model.TooType;
            // Each case builds a new control, so a tool reopened later starts fresh. The same
            // mapping appears in AudioToolSelectChanged, and a new tool needs a case in both
            // switches or it falls to the default.
            switch (model.TooType)
            {

                case AudioToolType.AudioFormatConversion:
                    CurrentControl = new AudioFormatConversionControl();
                    break;
                case AudioToolType.AudioClip:
                    CurrentControl = new AudioClipControl();
                    break;
                case AudioToolType.AudioExtraction:
                    CurrentControl = new AudioExtractionControl();
                    break;
                case AudioToolType.AudioSegmentation:
                    CurrentControl = new AudioSegmentationControl();
                    break;
                case AudioToolType.VolumeAdjusting:
                    CurrentControl = new VolumeAdjustingControl();
                    break;
                case AudioToolType.AudioSpeedChange:
                    CurrentControl = new AudioSpeedChangeControl();
                    break;
                case AudioToolType.AudioModulation:
                    CurrentControl = new AudioModulationControl();
                    break;
                case AudioToolType.AudioNoiseReduction:
                    CurrentControl = new AudioNoiseReductionControl();
                    break;
                case AudioToolType.MuteRemoval:
                    CurrentControl = new MuteRemovalControl();
                    break;
                case AudioToolType.RemoveVocals:
                    CurrentControl = new RemoveVocalsControl();
                    break;
                // Removing the background sound keeps the voice, which the voice extraction does.
                case AudioToolType.AddBackgroundMusic:
                case AudioToolType.ExtractingHumanVoices:
                    CurrentControl = new ExtractingHumanVoicesControl();
                    break;
                case AudioToolType.AddMusic:
                    CurrentControl = new AddMusicControl();
                    break;
                case AudioToolType.FadeInAndFadeOut:
                    CurrentControl = new FadeInAndFadeOutControl();
                    break;
                case AudioToolType.AudioMerge:
                    CurrentControl = new AudioMergeControl();
                    break;
                case AudioToolType.AudioCompression:
                    CurrentControl = new AudioCompressionControl();
                    break;
                case AudioToolType.ExtractBGM:
                    CurrentControl = new ExtractBGMControl();
                    break;
                case AudioToolType.AddCover:
                    CurrentControl = new AddCoverControl();
                    break;
                // Any type without a case, None included, opens the audio clip control.
                default:
                    CurrentControl = new AudioClipControl();
                    break;

            }
            // The usage report runs only after the new control is in place and uses the entry's
            // display name, so the reported label follows the current resource language.
            AppReport.Report(model.ToolName, "进入");
        }
        /// <summary>
        /// Restores the three values the home view depends on and reuses the single HomePage
        /// instance. CurrentToolClassifyModel keeps the last opened entry.
        /// </summary>
        private void ReturnHomePage()
        {
            IsShowBgImg = true;
            AudioToolType = AudioToolType.None;
            CurrentControl = HomePage;
        }

        /// <summary>
        /// Each call appends to the collections without clearing them, so a second call would list
        /// every tool twice. Callers must run it once before the lists are shown.
        /// </summary>
        public void CreateSource()
        {
            // Names and descriptions come from XAML resource keys, and each description key is its
            // name key plus 18. For example, format conversion uses Key0 for its name and Key18
            // for its description, and the last AI entry uses Key17 and Key35.
            AudioConverterSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频转换.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key18"),
                ToolName = GetXamlResources.GetXamlString("Key0"),
                TooType = AudioToolType.AudioFormatConversion,
            });
            // The converter group holds two entries; the order of the Add calls is the order in
            // each collection, and so the order in which bound lists show them.
            AudioConverterSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频提取.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key19"),
                ToolName = GetXamlResources.GetXamlString("Key1"),
                TooType = AudioToolType.AudioExtraction,
            });


            // The processing group gets ten entries, from clipping through adding a cover, each
            // with a pack URI icon from the same resource folder.
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频剪辑.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key20"),
                ToolName = GetXamlResources.GetXamlString("Key2"),
                TooType = AudioToolType.AudioClip,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频分割.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key21"),
                ToolName = GetXamlResources.GetXamlString("Key3"),
                TooType = AudioToolType.AudioSegmentation,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频合并.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key22"),
                ToolName = GetXamlResources.GetXamlString("Key4"),
                TooType = AudioToolType.AudioMerge,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频压缩.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key23"),
                ToolName = GetXamlResources.GetXamlString("Key5"),
                TooType = AudioToolType.AudioCompression,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频变速.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key24"),
                ToolName = GetXamlResources.GetXamlString("Key6"),
                TooType = AudioToolType.AudioSpeedChange,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频变调.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key25"),
                ToolName = GetXamlResources.GetXamlString("Key7"),
                TooType = AudioToolType.AudioModulation,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音量调整.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key26"),
                ToolName = GetXamlResources.GetXamlString("Key8"),
                TooType = AudioToolType.VolumeAdjusting,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_淡入淡出.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key27"),
                ToolName = GetXamlResources.GetXamlString("Key9"),
                TooType = AudioToolType.FadeInAndFadeOut,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_添加配乐.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key28"),
                ToolName = GetXamlResources.GetXamlString("Key10"),
                TooType = AudioToolType.AddMusic,
            });
            AudioProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_添加封面.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key29"),
                ToolName = GetXamlResources.GetXamlString("Key11"),
                TooType = AudioToolType.AddCover,
            });




            // The AI group gets six entries. Their TooType values decide which control opens,
            // through the switch in AudioToolChange or AudioToolSelectChanged.
            AIProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_降噪.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key30"),
                ToolName = GetXamlResources.GetXamlString("Key12"),
                TooType = AudioToolType.AudioNoiseReduction,
            });
            AIProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_提取人声.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key31"),
                ToolName = GetXamlResources.GetXamlString("Key13"),
                TooType = AudioToolType.ExtractingHumanVoices,
            });
            AIProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_提取伴奏.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key32"),
                ToolName = GetXamlResources.GetXamlString("Key14"),
                TooType = AudioToolType.ExtractBGM,
            });
            AIProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_消除人声.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key33"),
                ToolName = GetXamlResources.GetXamlString("Key15"),
                TooType = AudioToolType.RemoveVocals,
            });
            AIProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_去除静音.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key34"),
                ToolName = GetXamlResources.GetXamlString("Key16"),
                TooType = AudioToolType.MuteRemoval,
            });
            AIProcessSource.Add(new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_视频消除背景音.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key35"),
                ToolName = GetXamlResources.GetXamlString("Key17"),
                TooType = AudioToolType.AddBackgroundMusic,
            });
        }
        /// <summary>
        /// Unlike the SetValue-backed properties, this setter raises the change notification on
        /// every assignment, even when the value has not changed.
        /// </summary>
        public bool IsShowBgImg
        {
            get => _isShowBgImg;
            set
            {
                _isShowBgImg = value;
                OnPropertiesChanged(nameof(IsShowBgImg));
            }
        }

        /// <summary>
        /// Set once in the constructor, which runs after this null initializer, so the property is
        /// never null while the view model is in use.
        /// </summary>
        private UserControl HomePage { get; set; } = null;

        /// <summary>
        /// Opens a tool chosen by its type alone. It hides the background image, while
        /// AudioToolChange leaves it alone. It reports the chosen type before the switch, and it
        /// leaves CurrentToolClassifyModel unchanged.
        /// </summary>
        private void AudioToolSelectChanged(AudioToolType type)
        {
            // Setting IsShowBgImg false first hides the background before the new control replaces
            // the home page; ReturnHomePage is the only place here that shows it again.
            IsShowBgImg = false;
            AudioToolType = type;
            AppReport.Report("选中工具类型", type.ToString());
            // This mapping must match the switch in AudioToolChange so that both entry points open
            // the same control for the same type.
            switch (type)
            {
                case AudioToolType.AudioFormatConversion:
                    CurrentControl = new AudioFormatConversionControl();
                    break;
                case AudioToolType.AudioClip:
                    CurrentControl = new AudioClipControl();
                    break;
                case AudioToolType.AudioExtraction:
                    CurrentControl = new AudioExtractionControl();
                    break;
                case AudioToolType.AudioSegmentation:
                    CurrentControl = new AudioSegmentationControl();
                    break;
                case AudioToolType.VolumeAdjusting:
                    CurrentControl = new VolumeAdjustingControl();
                    break;
                case AudioToolType.AudioSpeedChange:
                    CurrentControl = new AudioSpeedChangeControl();
                    break;
                case AudioToolType.AudioModulation:
                    CurrentControl = new AudioModulationControl();
                    break;
                case AudioToolType.AudioNoiseReduction:
                    CurrentControl = new AudioNoiseReductionControl();
                    break;
                case AudioToolType.MuteRemoval:
                    CurrentControl = new MuteRemovalControl();
                    break;
                case AudioToolType.RemoveVocals:
                    CurrentControl = new RemoveVocalsControl();
                    break;
                // Removing the background sound keeps the voice, which the voice extraction does.
                case AudioToolType.AddBackgroundMusic:
                case AudioToolType.ExtractingHumanVoices:
                    CurrentControl = new ExtractingHumanVoicesControl();
                    break;
                case AudioToolType.AddMusic:
                    CurrentControl = new AddMusicControl();
                    break;
                case AudioToolType.FadeInAndFadeOut:
                    CurrentControl = new FadeInAndFadeOutControl();
                    break;
                case AudioToolType.AudioMerge:
                    CurrentControl = new AudioMergeControl();
                    break;
                case AudioToolType.AudioCompression:
                    CurrentControl = new AudioCompressionControl();
                    break;
                case AudioToolType.ExtractBGM:
                    CurrentControl = new ExtractBGMControl();
                    break;
                case AudioToolType.AddCover:
                    CurrentControl = new AddCoverControl();
                    break;
                default:
                    CurrentControl = new AudioClipControl();
                    break;

            }
        }
        /// <summary>
        /// Runs as an async void handler, so the view does not wait for login. The auto-login path
        /// depends on AppInfo.Platform, and every call receives the shared
        /// AppManager.Current.Account.
        /// </summary>
        private async void Loaded()
        {
            try
            {
                // The null-conditional makes a missing AppInfo compare unequal to every platform,
                // so that case falls through to the generic AutoLoginAsync branch.
                if (AppManager.Current.AppInfo?.Platform == Torlavex.Models.App.PublishPlatform.Evritra)
                {
                    await EvritraDeviceEx.TryAutoLoginWithCacheOrEvritraDeviceAsync(AppManager.Current.Account);
                }
                else if(AppManager.Current.AppInfo?.Platform == Torlavex.Models.App.PublishPlatform.UnitedDeploy || AppManager.Current.AppInfo?.Platform == Torlavex.Models.App.PublishPlatform.TorlavexConnect || AppManager.Current.AppInfo?.Platform == Torlavex.Models.App.PublishPlatform.EvritraTest )
                {
                    await TorlavexDeviceAccountEx.TryAutoLoginWithCacheOrTorlavexDeviceAsync(AppManager.Current.Account);
                }
                else
                {
                    await AppManager.Current.Account.AutoLoginAsync();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

    }
}
