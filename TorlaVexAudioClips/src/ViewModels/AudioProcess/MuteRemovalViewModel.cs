/*
 * Batch tool that removes silence. The constructor sets CurrentAudioToolModel to the MuteRemoval
 * type with its icon, description and localized name. StartProcess runs each task on a thread-pool
 * thread. It loads the source into AudioHelper and builds the output path from the source base
 * name and the lowercased export type description via FileNameCheckHelper.GetNewPathForDupes. It
 * then calls RemoveSilence over the task's range and saves. The result is true only if the saved
 * file is found on disk.
 */
using TorlaVex.AppCommon;
using TorlaVex.AudioClips.Core;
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
    /// 去除静音
    /// </summary>
    class MuteRemovalViewModel : AudioBatchProcesslViewModel
    {
        public MuteRemovalViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = Tools.ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_去除静音.png"),
                ToolDesc = "去除音频中的静音",
                ToolName = GetXamlResources.GetXamlString("Key16"),
                TooType = Enums.AudioToolType.MuteRemoval
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }
        protected override string KeepAliveThreadName()
        {
            return "";
        }
        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // RemoveSilence gets zero through model.Duration, the total time read by
            // FFmpegAudioDecodeStream when the task was loaded.
            var startSpan =new TimeSpan(0,0,0);
            return await Task.Run<bool>(() =>
            {
                var saveSettings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                var newName = Path.GetFileNameWithoutExtension(model.FileName);
                var savePath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath,
                        $"{newName}.{SelectedExportTypeItem.Desc.ToLower()}"));
                AudioHelper.RemoveSilence( startSpan,  model.Duration);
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
