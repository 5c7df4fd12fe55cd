/*
 * Batch tool for extracting the accompaniment. The constructor describes the tool with its icon,
 * description, localized name and ExtractBGM type. StartProcess handles one task on a thread-pool
 * thread. It loads the source into AudioHelper and builds the output name from the source base
 * name plus the lowercased export type description, passed through
 * FileNameCheckHelper.GetNewPathForDupes. It then runs ExtractingBGM, saves with the current
 * settings and reports success only if the output file exists afterwards.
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
    /// 提取伴奏
    /// </summary>
    class ExtractBGMViewModel : AudioBatchProcesslViewModel
    {
        public ExtractBGMViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = Tools.ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_提取伴奏.png"),
                ToolDesc = "提取视频中的伴奏",
                ToolName = GetXamlResources.GetXamlString("Key14"),
                TooType = AudioToolType.ExtractBGM
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "提取伴奏";
        }
        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // The range runs from zero to the duration read at load time, covering the whole file;
            // for a 3:20 source that is 0:00 to 3:20.
            var startSpan =new TimeSpan(0,0,0);
            return await Task.Run<bool>(() =>
            {
                var saveSettings = GetSettings();
                AudioHelper.Load(model.SourceFilePath);
                var newName = Path.GetFileNameWithoutExtension(model.FileName);
                var savePath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath,
                        $"{newName}.{SelectedExportTypeItem.Desc.ToLower()}"));
                AudioHelper.ExtractingBGM(startSpan, model.Duration); 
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
