/*
 * Batch tool that compresses audio files at a level from 1 to 5. All tasks share the level, which
 * the two step commands change; despite their volume names, they act on CompressionLevel.
 * StartProcess loads each source into AudioHelper and builds a path with the chosen export
 * extension, adjusted for duplicates. It passes that path with the level to
 * AudioHelper.Compression and reports success when the output file exists.
 */
using TorlaVex.Essentials;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVex.AudioClips.Tools.Converts;
using TorlaVexUI;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 音频压缩
    /// </summary>
    class AudioCompressionViewModel : AudioBatchProcesslViewModel
    {
        /// <summary>
        /// 压缩等级
        /// </summary>
        private int _compressionLevel = 5;
        /// <summary>
        /// 增加压缩等级
        /// </summary>
        public ICommand IncreaseVolumeCommand => EnsureCommand(IncreaseCompressionLevel);

        /// <summary>
        /// 减少压缩等级
        /// </summary>
        public ICommand DecreaseVolumeCommand => EnsureCommand(DecreaseCompressionLevel);
        /// <summary>
        /// 压缩等级
        /// </summary>
        public int CompressionLevel
        {
            get => _compressionLevel;
            set
            {
                // Clamps to 1 through 5: setting 7 stores 5, and 0 stores 1. The default is 5.
                var v = value;
                if (value < 1)
                {
                    v = 1;
                }
                else if (value > 5)
                {
                    v = 5;
                }
                SetValue(ref _compressionLevel, v);
            }
        }
 


        public AudioCompressionViewModel():base()
        {
            //设置视频工具模型
            CurrentAudioToolModel = new()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频压缩.png"),
                ToolDesc = "批量压缩音频文件",
                ToolName = GetXamlResources.GetXamlString("Key5"),
                TooType = AudioToolType.AudioCompression
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "音频压缩";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            return await Task.Run(() =>
            {
                var saveSettings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                string outFileName = Path.GetFileNameWithoutExtension(model.FileName);
                // For example, "talk.wav" with export Desc "MP3" gives "talk.mp3" in the task's
                // output folder, adjusted by GetNewPathForDupes for duplicates.
                string outPath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, outFileName + "." + SelectedExportTypeItem.Desc.ToLower()));
                // Compression writes the output itself, so no Save call follows.
                AudioHelper.Compression(CompressionLevel, outPath);
                // The task result depends only on the output file existing afterward.
                if (File.Exists(outPath))
                    return true;

                return false;
            });
        }

        /// <summary>
        /// 增加压缩等级
        /// </summary>
        private void IncreaseCompressionLevel()
        {
            // Stops at 5 through the setter.
            CompressionLevel += 1;
        }

        /// <summary>
        /// 减少压缩等级
        /// </summary>
        private void DecreaseCompressionLevel()
        {
            // Stops at 1 through the setter.
            CompressionLevel -= 1;
        }
    }
}
