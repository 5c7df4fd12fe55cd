/*
 * Reduces noise in the selected range by running SoX twice. The range is first saved to a temp
 * WAV, and SoX builds a noise profile from it. A second run applies noisered with that profile and
 * an amount derived from the NoiseLevel value. The result is converted back to the editor's wave
 * format and returned as the replacement audio, after the intermediate files are deleted.
 */
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Globalization;
using System.IO;
using NAudio.Wave;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 声音噪声编辑工具提供组件
    /// </summary>
    public class NoiseEditToolProvider : BaseReplaceEditToolProvider
    {
        /// <summary>
        /// 噪声等级
        /// </summary>
        private readonly NoiseLevel r_level;
        /// <summary>
        /// 实例化声音噪声编辑工具提供组件
        /// </summary>
        /// <param name="start">起始时间点</param>
        /// <param name="end">结束时间点</param>
        /// <param name="level">噪声等级</param>
        public NoiseEditToolProvider(TimeSpan start, TimeSpan end, NoiseLevel level) : base(start, end)
        {
            r_level = level;
        }

        /// <summary>
        /// 创建新的编辑工具提供组件
        /// </summary>
        /// <returns>编辑工具提供组件</returns>
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new NoiseEditToolProvider(BeginTime, EndTime, r_level);
        }
        /// <summary>
        /// 加载用于替换的音频
        /// </summary>
        /// <returns>音频读取器</returns>
        protected override AudioFileReader LoadReplaceAudio()
        {
            var sourceFile = AudioTempFileHelper.SaveAudio(CloneSourceProvider(), BeginTime, EndTime);
            var soxPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "SOX", "sox.exe");
            // The profile path is fixed rather than numbered, so each run of this edit uses the
            // same file.
            var noiseFile = Path.Combine(AudioTempFileHelper.TempFileDirectory, "noise-profile-file");
            var distFile = AudioTempFileHelper.GetNewTempFilePath(".wav");
            // The enum's integer value is read as a percentage, so a value of 21 becomes "0.21".
            // ToString formats it with the invariant culture.
            var amount = (((int)r_level) / 100d).ToString("0.00", CultureInfo.InvariantCulture);
            // -n sends the audio to the null output and noiseprof writes only the profile.
            // WaitForExit makes sure the profile exists before the second run reads it.
            Utils.GetExecuteHelper().Run(soxPath, new ExecuteOptions()
            {
                Arguments = "\"" + sourceFile + "\" -n noiseprof \"" + noiseFile + "\"",
                WaitForExit = true
            });
            Utils.GetExecuteHelper().Run(soxPath, new ExecuteOptions()
            {
                Arguments = "\"" + sourceFile + "\" \"" + distFile + "\" noisered \"" + noiseFile + "\" " + amount,
                WaitForExit = true
            });
            // A missing output file is the only failure signal from SoX here, and it is raised as
            // an exception.
            if (!File.Exists(distFile))
            {
                throw new Exception("提取失败");
            }
            // Conversion writes yet another temp file, and the returned reader holds that file, so
            // the SoX output can be deleted right after.
            var reader = AudioTempFileHelper.ConvertAudio(distFile, this.WaveFormat);
            // Delete errors are swallowed so that cleanup never fails the edit. If one delete
            // throws, the files after it are left in place.
            try
            {
                File.Delete(sourceFile);
                File.Delete(distFile);
                File.Delete(noiseFile);
            }
            catch
            {
            }
            return reader;
        }
    }
}
