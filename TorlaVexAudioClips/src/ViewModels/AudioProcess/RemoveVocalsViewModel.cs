/*
 * Batch tool for removing the vocals. The constructor fills CurrentAudioToolModel with its icon,
 * description, localized name and RemoveVocals type. StartProcess works on a thread-pool thread:
 * it loads the source into AudioHelper and makes a unique output path from the source base name
 * and the lowercased export type description. It then runs the processing step, saves with
 * GetSettings and checks that the file exists. The processing step is the same ExtractingBGM call
 * that ExtractBGMViewModel makes.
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
    /// 消除人声
    /// </summary>
    class RemoveVocalsViewModel : AudioBatchProcesslViewModel
    {
        public RemoveVocalsViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = Tools.ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_消除人声.png"),
                ToolDesc = "消除视频中的人声",
                ToolName = GetXamlResources.GetXamlString("Key15"),
                TooType =AudioToolType.RemoveVocals
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }
        protected override string KeepAliveThreadName()
        {
            return "消除人声";
        }
        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            // From zero to model.Duration, so the whole loaded length is processed; a 45-second
            // source gives 0:00 to 0:45.
            var startSpan = new TimeSpan(0, 0, 0);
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
