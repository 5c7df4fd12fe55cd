/*
 * Reduces background noise in each queued file at the strength held in SelectedLevel and saves the
 * result as a new file. StartProcess runs on a worker task and loads the file into the shared
 * AudioHelper. It applies Noise from zero to the file's Duration and builds the output path from
 * the file name, output folder and chosen export type. It then saves and reports success by
 * whether that file exists.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVex.AudioClips.Windows.SettingWindow;
using System;
using System.IO;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    internal class AudioNoiseReductionViewModel : AudioBatchProcesslViewModel
    {
        public static NoiseLevel LastSelectedLevel { get; set; } = NoiseLevel.High;

        /// <summary>
        /// Shared list pairing each NoiseLevel with its label, from weakest to strongest.
        /// </summary>
        public static NoiseLevelItem[] NoiseLevelItems { get; } = new NoiseLevelItem[]
        {
            new NoiseLevelItem(NoiseLevel.Low, "低"),
            new NoiseLevelItem(NoiseLevel.Medium, "中"),
            new NoiseLevelItem(NoiseLevel.High, "高"),
            new NoiseLevelItem(NoiseLevel.VeryHigh, "极高"),
        };

        private NoiseLevel _selectedLevel = NoiseLevel.Low;
        public NoiseLevel SelectedLevel { get => _selectedLevel; set => SetValue(ref _selectedLevel, value); }


        public AudioNoiseReductionViewModel()
        {
            // Each new instance starts at Low, whatever an earlier instance had selected.
            SelectedLevel = NoiseLevel.Low;
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_降噪.png"),
                ToolDesc = "去除音乐中的噪音",
                ToolName = GetXamlResources.GetXamlString("Key12"),
                TooType = AudioToolType.AudioNoiseReduction,
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "智能降噪";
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

                // The range from zero to Duration covers the whole file.
                AudioHelper.Noise(startSpan, model.Duration, SelectedLevel);
                AudioHelper.Save(path, settings);

                if (File.Exists(path))
                {
                    return true;
                }
                else return false;
            });
        }
    }
}
