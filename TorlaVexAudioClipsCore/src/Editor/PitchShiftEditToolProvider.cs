/*
 * Shifts the pitch of the selected range with SoX. The range is saved to a temp WAV and SoX's
 * pitch effect is applied with the stored shift value. The output is converted to the editor's
 * wave format and returned as the replacement audio for the replace-style base class.
 */
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 声音变调编辑工具提供组件
    /// </summary>
    public class PitchShiftEditToolProvider : BaseReplaceEditToolProvider
    {
        /// <summary>
        /// 变调级别
        /// </summary>
        protected readonly int r_pitchShift;


        /// <summary>
        /// 声音变调编辑工具提供组件
        /// </summary>
        /// <param name="start">起始时间点</param>
        /// <param name="end">结束时间点</param>
        /// <param name="pitchShift">变调级别</param>
        public PitchShiftEditToolProvider(TimeSpan start, TimeSpan end, int pitchShift) : base(start, end)
        {
            r_pitchShift = pitchShift;
        }

        /// <summary>
        /// 创建新的编辑工具提供组件
        /// </summary>
        /// <returns>编辑工具提供组件</returns>
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new PitchShiftEditToolProvider(BeginTime, EndTime, r_pitchShift);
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
            // The shift goes to SoX's pitch effect unchanged. SoX reads it in cents, so 1200
            // raises the pitch an octave and negative values lower it.
            Utils.GetExecuteHelper().Run(soxPath, new ExecuteOptions()
            {
                Arguments = $"\"{sourceFile}\" \"{distFile}\" pitch {r_pitchShift}",
                WaitForExit = true
            });
            // A missing output file is treated as SoX failing, and an exception is raised before
            // any conversion.
            if (!File.Exists(distFile))
            {
                throw new Exception("提取失败");
            }
            // The reader is opened on a separate converted file, so the SoX output is free to
            // delete.
            var reader = AudioTempFileHelper.ConvertAudio(distFile, this.WaveFormat);
            // Only the two intermediate files are removed, and the converted file behind the
            // returned reader stays. Delete errors are ignored.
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
