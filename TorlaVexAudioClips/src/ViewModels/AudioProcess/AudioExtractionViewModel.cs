/*
 * Batch tool that extracts the sound from media files. StartProcess loads each source into
 * AudioHelper and saves it with the current export settings to a path in the task's output folder.
 * The path is adjusted for duplicates, and a task counts as successful when that file exists. The
 * constructor only describes the tool for the shared batch view.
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
using Application = System.Windows.Application;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 音频提取
    /// </summary>
    class AudioExtractionViewModel : AudioBatchProcesslViewModel
    {

        public AudioExtractionViewModel():base()
        {
            //设置视频工具模型
            CurrentAudioToolModel = new()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频提取.png"),
                ToolDesc = "提取视频中的声音",
                ToolName = GetXamlResources.GetXamlString("Key1"),
                TooType = AudioToolType.AudioExtraction
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "音频提取";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            return await Task.Run(() =>
            {
                var saveSettings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                string outFileName = Path.GetFileNameWithoutExtension(model.FileName);
                // For example, "clip.mp4" with export Desc "MP3" gives "clip.mp3" in OutPutPath
                // before duplicate handling.
                string outPath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, outFileName + "." + SelectedExportTypeItem.Desc.ToLower()));
                // Saving with the export settings performs the extraction; there is no separate
                // extract step.
                AudioHelper.Save(outPath, saveSettings);
                if (File.Exists(outPath))
                    return true;

                return false;
            });

        }
    }
}
