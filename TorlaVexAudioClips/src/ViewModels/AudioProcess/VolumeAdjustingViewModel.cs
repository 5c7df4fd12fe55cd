/*
 * Batch volume tool. Volume is a percentage from 1 to 200 changed by two commands or bound
 * directly; StartProcess loads each source, applies Volume / 100 as the gain over the whole stored
 * duration, saves under a name from FileNameCheckHelper.GetNewPathForDupes and reports success by
 * whether the output file exists.
 */
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVex.AudioClips.Model;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 音量调整
    /// </summary>
    class VolumeAdjustingViewModel : AudioBatchProcesslViewModel
    {
        /// <summary>
        /// 100 percent leaves the volume unchanged.
        /// </summary>
        private double _volume = 100;
        /// <summary>
        /// 音量（百分比）
        /// </summary>
        public double Volume
        {
            get => _volume;
            set
            {
                // Out-of-range values are clamped before storing. For example, 250 becomes 200 and
                // 0.5 becomes 1.
                double v = value;
                if (v < 1)
                    v = 1;
                else if (v > 200)
                    v = 200;
                SetValue(ref _volume, v);
            }
        }
        public ICommand IncreaseVolumeCommand => EnsureCommand(IncreaseVolume);
        public ICommand DecreaseVolumeCommand => EnsureCommand(DecreaseVolume);

        private void IncreaseVolume()
        {
            // This goes through the setter, so the command stops at 200 instead of passing it.
            Volume += 1;
        }
        private void DecreaseVolume()
        {
            // This also goes through the setter, so the command stops at 1.
            Volume -= 1;
        }
        public VolumeAdjustingViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = Tools.ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音量调整.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key26"),
                ToolName = GetXamlResources.GetXamlString("Key8"),
                TooType = AudioToolType.VolumeAdjusting
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }
        protected override string KeepAliveThreadName()
        {
            return "音量调整";
        }
        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // The load, edit and save run on a worker thread, keeping the UI responsive during a
            // batch.
            return await Task.Run<bool>(() =>
            {
                var saveSettings = GetSettings();
                // This loads the source into the helper that SetVolume and Save then act on, so
                // these three calls must stay in this order.
                AudioHelper.Load(model.SourceFilePath);
                var newName = Path.GetFileNameWithoutExtension(model.FileName);
                // The name is the source's name with the selected export type's extension,
                // lower-cased. For example, "song.wav" with MP3 selected becomes "song.mp3" in the
                // output folder, and GetNewPathForDupes picks another name if that one is taken.
                var savePath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath,
                        $"{newName}.{SelectedExportTypeItem.Desc.ToLower()}"));
                // The gain covers the whole stored duration from zero. A Volume of 150 applies
                // 1.5f, and 50 applies 0.5f.
                AudioHelper.SetVolume(TimeSpan.Zero, model.Duration, (float)(Volume / 100));
                AudioHelper.Save(savePath, saveSettings);
                // Success means only that the output file exists after saving. An exception from
                // the helper is not caught here.
                return File.Exists(savePath);
            });
        }
    }
}
