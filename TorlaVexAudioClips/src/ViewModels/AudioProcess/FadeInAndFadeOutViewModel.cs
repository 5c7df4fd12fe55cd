/*
 * Batch fade tool. The fade-in and fade-out lengths are whole seconds changed by four commands;
 * the decrease commands stop at zero and the increase commands have no upper limit. StartProcess
 * loads each source, adds a fade-in from the start when FadeInTime is positive, and adds a
 * fade-out ending at the stored duration when FadeOutTime is positive. It then saves under a name
 * from FileNameCheckHelper.GetNewPathForDupes and reports success by whether the output file
 * exists.
 */
using TorlaVex.AppCommon;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVex.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 淡入淡出
    /// </summary>
    class FadeInAndFadeOutViewModel : AudioBatchProcesslViewModel
    {
        /// <summary>
        /// 淡出时长
        /// </summary>
        private int _fadeOutTime;
        /// <summary>
        /// 增加淡入时长
        /// </summary>
        public ICommand IncreaseFadeInCommand => EnsureCommand(IncreaseFadeIn);
        /// <summary>
        /// 减少淡入时长
        /// </summary>
        public ICommand DecreaseFadeInCommand => EnsureCommand(DecreaseFadeIn);
        /// <summary>
        /// 增加淡出时长
        /// </summary>
        public ICommand IncreaseFadeOutCommand => EnsureCommand(IncreaseFadeOut);

        /// <summary>
        /// 减少淡出时长
        /// </summary>
        public ICommand DecreaseFadeOutCommand => EnsureCommand(DecreaseFadeOut);
        /// <summary>
        /// 淡出时长
        /// </summary>
        public int FadeOutTime {
            get
            {
                return _fadeOutTime;
            }
           // The setter is private, so only the increase and decrease commands change the value,
           // which keeps it from going below zero.
           private set
            {
                SetValue(ref _fadeOutTime, value);
            }
        }

        private int _fadeInTime = 0;
        /// <summary>
        /// 淡入时长
        /// </summary>
        public int FadeInTime
        {
            get
            {
                return _fadeInTime;
            }
            private set
            {
                SetValue(ref _fadeInTime, value);
            }
        }

        private void IncreaseFadeIn()
        {
            // No upper bound here; a fade longer than the file is not rejected.
            FadeInTime++;
        }
        private void DecreaseFadeIn()
        {
            // The zero guard stops the count from going negative; at zero the command does
            // nothing.
            if (FadeInTime == 0)
            {
                return;
            }
            FadeInTime--;
        }
        private void IncreaseFadeOut()
        {
            FadeOutTime++;
        }
        private void DecreaseFadeOut()
        {
            if (FadeOutTime == 0)
            {
                return;
            }
            FadeOutTime--;
        }
        /// <summary>
        /// 设置淡入淡出类型
        /// </summary>
        public ICommand SetFadeTypeCommand => EnsureCommand<FadeType>(SetFadeType);
        /// <summary>
        /// 当前淡入淡出类型
        /// </summary>
        public FadeType CurrentFadeType { get; set; }

        /// <summary>
        /// Stores the chosen type in a plain auto-property, which raises no change notification.
        /// </summary>
        private void SetFadeType(FadeType type)
        {
            CurrentFadeType = type;
        }
        public FadeInAndFadeOutViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = Tools.ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_淡入淡出.png"),
                ToolDesc ="批量设置转场效果",
                ToolName = GetXamlResources.GetXamlString("Key9"),
                TooType = AudioToolType.FadeInAndFadeOut
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }
        protected override string KeepAliveThreadName()
        {
            return "淡入淡出";
        }
        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            var startSpan = new TimeSpan(0, 0, 0);
            return await Task.Run<bool>(() =>
            {
                var saveSettings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                var newName = Path.GetFileNameWithoutExtension(model.FileName);
                var savePath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath,
                        $"{newName}.{SelectedExportTypeItem.Desc.ToLower()}"));
                if (FadeInTime > 0)
                {
                    // Example: FadeInTime 3 fades from 0:00 to 0:03.
                    AudioHelper.FadeIn(startSpan,startSpan.Add(TimeSpan.FromSeconds(FadeInTime)));
                }
                if (FadeOutTime > 0)
                {
                    // The fade-out window ends at model.Duration: with a 2:00 file and FadeOutTime
                    // 5 it runs from 1:55 to 2:00. A FadeOutTime longer than the file gives a
                    // negative start, which is passed on as is.
                    AudioHelper.FadeOut(model.Duration.Subtract(TimeSpan.FromSeconds(FadeOutTime)), model.Duration);
                }
                // Both fades act on the same loaded audio before a single save, so a file gets
                // either fade, both or neither. With both times at zero it is saved in the chosen
                // format with no fade.
                AudioHelper.Save(savePath, saveSettings);
                if (File.Exists(savePath))
                {
                    return true;
                }
                else
                    return false;
            });
        }
    }
}
