/*
 * Batch tool that writes a cover image into audio files. The constructor describes the tool for
 * the shared batch view. StartProcess, run for each task, builds an output path in the task's
 * output folder with the chosen export extension and returns whether
 * AudioAddCoverHepler.SetAudioCover succeeded.
 */
using TorlaVex.Essentials;
using TorlaVex.AudioClips.Core.Editor;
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
    /// 添加封面
    /// </summary>
    class AddCoverViewModel : AudioBatchProcesslViewModel
    { 

        public AddCoverViewModel():base()
        {
            //设置视频工具模型
            CurrentAudioToolModel = new()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_添加封面.png"),
                ToolDesc = "修改音频的id消息",
                ToolName = GetXamlResources.GetXamlString("Key11"),
                TooType = AudioToolType.AddCover
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            return "添加封面";
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            return await Task.Run(() =>
            {
                string outFileName = Path.GetFileNameWithoutExtension(model.FileName);
                // For example, FileName "song.flac" with export Desc "MP3" gives "song.mp3" in
                // OutPutPath. GetNewPathForDupes then adjusts it for duplicates.
                string outPath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, outFileName + "." + SelectedExportTypeItem.Desc.ToLower()));
                //添加封面
                bool isSuccess = AudioAddCoverHepler.SetAudioCover(model.AudioCover, outPath, model.SourceFilePath);
                if (isSuccess)
                    return true;

                return false;
            });
        }
 
    }
}
