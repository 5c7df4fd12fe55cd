/*
 * Batch tool for extracting the human voice. The constructor fills CurrentAudioToolModel with its
 * icon, description, localized name and ExtractingHumanVoices type. Each task in StartProcess runs
 * on a thread-pool thread. The source is loaded into AudioHelper, and the output path is built
 * from the source base name, the lowercased export type description and
 * FileNameCheckHelper.GetNewPathForDupes. ExtractingVocals is applied and the result is saved.
 * Success is reported only when the saved file exists.
 */
using TorlaVex.AppCommon;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.IO;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 提取人声
    /// </summary>
    class ExtractingHumanVoicesViewModel : AudioBatchProcesslViewModel
    {
        public ExtractingHumanVoicesViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = Tools.ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_提取人声.png"),
                ToolDesc = "提取视频中的人声",
                ToolName = GetXamlResources.GetXamlString("Key13"),
                TooType =AudioToolType.ExtractingHumanVoices
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }
        protected override string KeepAliveThreadName()
        {
            return "提取人声";
        }
        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // Zero start plus model.Duration as the end means ExtractingVocals sees the full
            // length measured when the task was loaded.
            var startSpan = new TimeSpan(0, 0, 0);
            return await Task.Run<bool>(() =>
            {
                var saveSettings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                var newName = Path.GetFileNameWithoutExtension(model.FileName);
                var savePath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath,
                        $"{newName}.{SelectedExportTypeItem.Desc.ToLower()}"));
                AudioHelper.ExtractingVocals(startSpan, model.Duration); 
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
