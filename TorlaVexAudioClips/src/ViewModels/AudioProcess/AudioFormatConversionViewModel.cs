/*
 * Batch tool that converts audio to the selected export format. StartProcess loads each source
 * into AudioHelper and saves it with the current export settings to a path with the new extension,
 * adjusted for duplicates. It then unloads the helper and reports success when the output file
 * exists. The tool's name comes from resource Key0.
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
    /// 音频格式转换
    /// </summary>
    internal class AudioFormatConversionViewModel : AudioBatchProcesslViewModel
    {
        public AudioFormatConversionViewModel():base()
        {
            //设置视频工具模型
            CurrentAudioToolModel = new()
            {
                ToolIcon = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/AudioTool/ic_音频转换.png"),
                ToolDesc = GetXamlResources.GetXamlString("Key18"),
                ToolName = GetXamlResources.GetXamlString("Key0"),
                TooType = AudioToolType.AudioFormatConversion
            };
            OnPropertyChanging(nameof(CurrentAudioToolModel));
        }

        protected override string KeepAliveThreadName()
        {
            // Uses the same resource string as ToolName in the constructor.
            return GetXamlResources.GetXamlString("Key0");
        }

        protected override async Task<bool> StartProcess(AudioProcessTaskModel model)
        {
            return await Task.Run(() =>
             {
                 var saveSettings = GetSettings();
                 AudioHelper.Load(model.SourceFilePath);
                 string outFileName = Path.GetFileNameWithoutExtension(model.FileName);
                 string outPath = FileNameCheckHelper.GetNewPathForDupes(Path.Combine(model.OutPutPath, outFileName + "." + SelectedExportTypeItem.Desc.ToLower()));
                 AudioHelper.Save(outPath, saveSettings);
                 // Unloads after Save and before the existence check. Among the batch tools here,
                 // this is the only one that unloads after each file.
                 AudioHelper.Unload();
                 if (File.Exists(outPath))
                     return true;

                 return false;
             });
        }
    }
}
