/*
 * Changes the loudness of the selected range with SoX's vol effect. The range is saved to a temp
 * WAV and SoX writes the adjusted copy. That copy is converted to the editor's wave format and
 * returned as the replacement audio for the replace-style base class.
 */
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Globalization;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 声音音量编辑工具提供组件
    /// </summary>
    public class VolumeEditToolProvider : BaseReplaceEditToolProvider
    {
        /// <summary>
        /// 音量大小
        /// </summary>
        private readonly float r_volume;

        /// <summary>
        /// 声音调量编辑工具提供组件
        /// </summary>
        /// <param name="start">起始时间点</param>
        /// <param name="end">结束时间点</param>
        /// <param name="volume">音量大小</param>
        public VolumeEditToolProvider(TimeSpan start, TimeSpan end, float volume) : base(start, end)
        {
            r_volume = volume;
        }

        /// <summary>
        /// 创建新的编辑工具提供组件
        /// </summary>
        /// <returns>编辑工具提供组件</returns>
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new VolumeEditToolProvider(BeginTime, EndTime, r_volume);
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
            // The float goes to vol as a linear amplitude factor, so 0.5 halves the amplitude and
            // 2 doubles it. It is formatted with the invariant culture, the decimal point SoX reads.
            Utils.GetExecuteHelper().Run(soxPath, new ExecuteOptions()
            {
                Arguments = $"\"{sourceFile}\" \"{distFile}\" vol {r_volume.ToString(CultureInfo.InvariantCulture)}",
                WaitForExit = true
            });
            // The returned reader holds its own converted copy, separate from SoX's output.
            var reader = AudioTempFileHelper.ConvertAudio(distFile, WaveFormat);
            // The two intermediate files are deleted, and delete errors are ignored so cleanup
            // never fails the edit.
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
