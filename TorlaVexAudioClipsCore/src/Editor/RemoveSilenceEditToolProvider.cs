/*
 * Removes silent stretches from the selected range with SoX's silence effect. The range is saved
 * to a temp WAV and SoX writes a trimmed copy. That copy is converted to the editor's wave format
 * and returned as the replacement audio, so the result can be shorter than the selection.
 */
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 移除静音编辑工具提供组件
    /// </summary>
    public class RemoveSilenceEditToolProvider : BaseReplaceEditToolProvider
    {
        /// <summary>
        /// 移除静音编辑工具提供组件
        /// </summary>
        /// <param name="start">起始时间点</param>
        /// <param name="end">结束时间点</param>
        public RemoveSilenceEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {
        }

        /// <summary>
        /// 创建新的编辑工具提供组件
        /// </summary>
        /// <returns>编辑工具提供组件</returns>
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new RemoveSilenceEditToolProvider(BeginTime, EndTime);
        }
        /// <summary>
        /// 加载用于替换的音频
        /// </summary>
        /// <returns>音频读取器</returns>
        protected override NAudio.Wave.AudioFileReader LoadReplaceAudio()
        {
            var sourceFile = AudioTempFileHelper.SaveAudio(CloneSourceProvider(), BeginTime, EndTime);
            var soxPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "SOX", "sox.exe");
            var distFile = AudioTempFileHelper.GetNewTempFilePath(".wav");
            // "1 0.1 1%" trims leading audio until 0.1 s stays above 1% amplitude. "-1 0.1 1%"
            // removes every later stretch of at least 0.1 s that stays below 1%.
            Utils.GetExecuteHelper().Run(soxPath, new ExecuteOptions()
            {
                Arguments = "\"" + sourceFile + "\" \"" + distFile + "\" silence 1 0.1 1% -1 0.1 1%",
                WaitForExit = true
            });
            // If SoX wrote no output, the edit stops with an exception.
            if (!File.Exists(distFile))
            {
                throw new Exception("提取失败");
            }
            // The reader holds its own converted copy, so both intermediate files can be deleted
            // below, with delete errors ignored.
            var reader = AudioTempFileHelper.ConvertAudio(distFile, this.WaveFormat);
            try
            {
                File.Delete(sourceFile);
                File.Delete(distFile);
            }
            catch
            {
            }
            return reader;
        }
    }
}
