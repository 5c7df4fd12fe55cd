/*
 * Replaces the selected range with a speed-changed copy produced by SoX. The range is written to a
 * temporary file, and SoX processes it into a second temporary file. The result is converted back
 * to the chain's wave format and returned as the replacement stream. The base class then splices
 * it between the untouched audio before and after the range.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Globalization;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    public class AudioSpeedChangeEditToolProvider : BaseReplaceEditToolProvider
    {
        protected readonly float r_speed;
        protected readonly bool r_highQuality;
        public AudioSpeedChangeEditToolProvider(TimeSpan start, TimeSpan end, float speed, bool highQuality) : base(start, end)
        {
            r_speed = speed;
            r_highQuality = highQuality;
        }
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new AudioSpeedChangeEditToolProvider(BeginTime, EndTime, r_speed, r_highQuality);
        }
        protected override AudioFileReader LoadReplaceAudio()
        {
            //保存修改的区域为临时文件
            var sourcePath = AudioTempFileHelper.SaveAudio(CloneSourceProvider(), BeginTime, EndTime);
            var sox_path = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "SOX", "sox.exe");
            //使用SOX处理临时文件
            var target = AudioTempFileHelper.GetNewTempFilePath();
            // SoX tempo changes duration while keeping pitch, whereas speed changes both. A factor
            // of 2 turns a 10 s range into a 5 s replacement.
            var arg = r_highQuality ? "tempo" : "speed";
            Utils.GetExecuteHelper().Run(sox_path, new ExecuteOptions
            {
                Arguments = $"\"{sourcePath}\" \"{target}\" {arg} {r_speed.ToString(CultureInfo.InvariantCulture)}",
                WaitForExit = true
            });
            //读取并返回
            var reader = AudioTempFileHelper.ConvertAudio(target, WaveFormat);
            // The temporary files are removed once the reader exists; a failed delete is ignored.
            try
            {
                File.Delete(sourcePath);
                File.Delete(target);
            }
            catch { }
            return reader;
        }
    }
}
