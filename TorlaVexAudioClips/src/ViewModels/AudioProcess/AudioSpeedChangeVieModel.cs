/*
 * Changes the playback speed of each queued file and saves the result as a new file. Speed is
 * clamped to the range 0.1 to 5 and stepped by 0.1 through two commands. StartProcess runs on a
 * worker task and loads the file into the shared AudioHelper. It applies ChangeSpeed from zero to
 * the file's Duration with Speed and the HighQuality flag, saves, and reports success by whether
 * the output file exists.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVexUI;
using System;
using System.IO;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    internal class AudioSpeedChangeVieModel : AudioBatchProcesslViewModel
    {
        private TimeSpan _beginTime;
        private TimeSpan _endTime;
        /// <summary>
        /// Starts at double speed.
        /// </summary>
        private double _speed = 2;
        private bool _highQuality = false;

        public AudioSpeedChangeVieModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频变速.png"),
                ToolDesc = "设置音频播放速度",
                ToolName = GetXamlResources.GetXamlString("Key6"),
                TooType = AudioToolType.AudioSpeedChange,
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "音频变速";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            var startSpan = TimeSpan.Zero;

            return await Task.Run(() =>
            {
                var settings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                var exportName = Path.GetFileNameWithoutExtension(model.FileName);
                string path = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, exportName + "." + SelectedExportTypeItem.Desc.ToLower()));
                // Speed is narrowed to float for ChangeSpeed; the range from zero to Duration
                // covers the whole file.
                AudioHelper.ChangeSpeed(startSpan, model.Duration, (float)Speed, HighQuality);
                AudioHelper.Save(path, settings);

                if (File.Exists(path))
                {
                    return true;
                }
                else return false;
            });
        }

        public System.Windows.Input.ICommand IncreaseSpeedCommand => EnsureCommand(IncreaseSpeed);
        public System.Windows.Input.ICommand DecreaseSpeedCommand => EnsureCommand(DecreaseSpeed);

        public TimeSpan BeginTIme
        {
            get => _beginTime;
            set => SetValue(ref _beginTime, value);
        }

        public TimeSpan EndTime
        {
            get => _endTime;
            set => SetValue(ref _endTime, value);
        }

        public double Speed
        {
            get => _speed;
            set
            {
                // Out-of-range values are pulled to the nearest bound rather than rejected, so
                // 4.95 + 0.1 gives 5 and 0.15 - 0.1 gives 0.1.
                if (value < 0.1)
                {
                    value = 0.1;
                }
                else if (value > 5)
                {
                    value = 5;
                }
                SetValue(ref _speed, value);
            }
        }

        public bool HighQuality
        {
            get => _highQuality;
            set => SetValue(ref _highQuality, value);
        }


        private void IncreaseSpeed()
        {
            // Repeated 0.1 steps add binary floating-point error, so Speed can land slightly off a
            // round tenth. For example, stepping up from 2 gives 2.1, then 2.2, then
            // 2.3000000000000003.
            Speed += 0.1;
        }

        private void DecreaseSpeed()
        {
            Speed -= 0.1;
        }
    }

}
