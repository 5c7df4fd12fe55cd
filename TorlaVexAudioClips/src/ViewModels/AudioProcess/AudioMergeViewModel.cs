/*
 * Joins every queued recording into one output file through the shared AudioHelper editor. The
 * collection overload of StartProcess loads the first entry and appends each remaining entry with
 * InsertAudio. It then saves once under the first entry's name and output folder and reports
 * success by whether the saved file exists. VerifyLegality refuses the run with a warning unless
 * the queue holds at least two entries.
 */
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.Model;
using TorlaVex.AudioClips.Tools;
using TorlaVex.AudioClips.Core.Tools;
using TorlaVexUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    internal class AudioMergeViewModel : AudioBatchProcesslViewModel
    {
        public AudioMergeViewModel()
        {
            CurrentAudioToolModel = new AudioToolClassifyModel()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频合并.png"),
                ToolDesc = "一键合并音频文件",
                ToolName = GetXamlResources.GetXamlString("Key4"),
                TooType = AudioToolType.AudioMerge,
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "音频合并";
        }

        /// <summary>
        /// Merging is done once for the whole queue in the collection overload below; this per-item
        /// overload does no audio work and reports success.
        /// </summary>
        protected override Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            return Task.FromResult(true);
        }

        protected override async Task<bool> StartProcess(ObservableCollection<AudioProcessTaskModel> models)
        {
            return await Task.Run(() =>
            {
                var settings = GetSettings();
                // Works on a copy, so removing the first entry leaves the caller's collection
                // unchanged.
                var sourceModels = models.ToList();
                var firstModel = sourceModels.FirstOrDefault();

                AudioHelper.Load(firstModel.SourceFilePath);
                // The first entry is already loaded as the base, so it is removed to keep it from
                // being inserted a second time.
                sourceModels.Remove(firstModel);
                var exportName = Path.GetFileNameWithoutExtension(firstModel.FileName);
                string path = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(firstModel.OutPutPath, exportName + "." + SelectedExportTypeItem.Desc.ToLower()));

                foreach (var item in sourceModels)
                {
                    // Each file goes in at the end of what is already merged, in queue order.
                    AudioHelper.InsertAudio(AudioHelper.TotalTime, item.SourceFilePath);
                }

                AudioHelper.Save(path, settings);

                if (File.Exists(path))
                {
                    return true;
                }
                else return false;
            });
        }

        public override bool VerifyLegality(AudioProcessTaskModel model = null)
        {
            // With a null collection the lifted comparison null <= 1 is false, so the check
            // passes; a count of 0 or 1 shows a warning and blocks the merge.
            if (AudioProcessTaskCollection?.Count <= 1)
            {
                CUI.ShowWarningMessageBox("请添加超过一个文件进行合并");
                return false;
            }
            return true;
        }
    }
}
