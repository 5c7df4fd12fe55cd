/*
 * Mixes a background music file into the selected range using SoX. The range is saved to a
 * temporary file and the music is converted to the chain's wave format. The music is then fitted
 * to the range length, by repeating and trimming or by trimming alone, and mixed with the saved
 * range; the mix becomes the replacement stream. Each step writes a new temporary file and removes
 * the one it consumed.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Globalization;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    public class BGMEditToolProvider : BaseReplaceEditToolProvider
    {
        private readonly string r_bgmFilePath;
        private readonly bool r_bgmRepeat;
        private readonly float r_bgmVolume;
        public BGMEditToolProvider(TimeSpan start, TimeSpan end, string bgmFilePath, float bgmVolume, bool bgmRepeat) : base(start, end)
        {
            r_bgmFilePath = bgmFilePath;
            r_bgmRepeat = bgmRepeat;
            r_bgmVolume = bgmVolume;
        }
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new BGMEditToolProvider(BeginTime, EndTime, r_bgmFilePath, r_bgmVolume, r_bgmRepeat);
        }

        protected override AudioFileReader LoadReplaceAudio()
        {
            var sox_path = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "SOX", "sox.exe");
            var originalSourcePath = AudioTempFileHelper.SaveAudio(CloneSourceProvider(), BeginTime, EndTime);
            //读取背景音乐
            var musicReader = AudioTempFileHelper.ConvertAudio(r_bgmFilePath, WaveFormat);
            var sourcePath = musicReader.FileName;
            var musicTotalTime = musicReader.TotalTime;
            musicReader.Dispose();
            //分析处理背景音乐长度
            if (r_bgmRepeat)
            {
                //音乐需要循环
                if (musicTotalTime < (EndTime - BeginTime))
                {
                    //音乐小于预设时间，拼接音乐
                    int repeat = (int)((EndTime - BeginTime).TotalSeconds / musicTotalTime.TotalSeconds) - 1;
                    if (repeat < 0)
                    {
                        repeat = 0;
                    }
                    // SoX repeat N plays the input N extra times, so repeat + 1 copies are made.
                    // For a 10 s range and 3 s of music, repeat is 2, three copies cover 9 s, and
                    // trimDuration is 1 s.
                    TimeSpan trimDuration = EndTime - BeginTime - TimeSpan.FromTicks(musicTotalTime.Ticks * (repeat + 1));
                    //拼接
                    var repeatTemp = AudioTempFileHelper.GetNewTempFilePath();
                    Utils.GetExecuteHelper().Run(sox_path, new ExecuteOptions
                    {
                        Arguments = $"\"{sourcePath}\" \"{repeatTemp}\" repeat {repeat}",
                        WaitForExit = true
                    });
                    // The leftover is cut from the start of the music and appended, since SoX
                    // joins several input files into the last named output.
                    if (trimDuration > TimeSpan.Zero)
                    {
                        //裁剪
                        var trimTemp = AudioTempFileHelper.GetNewTempFilePath();
                        Utils.GetExecuteHelper().Run(sox_path, new ExecuteOptions
                        {
                            Arguments = $"\"{sourcePath}\" \"{trimTemp}\" trim 0 {((float)trimDuration.TotalSeconds).ToString(CultureInfo.InvariantCulture)}",
                            WaitForExit = true
                        });
                        Utils.GetFileHelper().TryDeleteFile(sourcePath);
                        //需要拼接剩余时间
                        var mergeTemp = AudioTempFileHelper.GetNewTempFilePath();
                        //拼接
                        Utils.GetExecuteHelper().Run(sox_path, new ExecuteOptions
                        {
                            Arguments = $"\"{repeatTemp}\" \"{trimTemp}\" \"{mergeTemp}\"",
                            WaitForExit = true
                        });
                        Utils.GetFileHelper().TryDeleteFile(repeatTemp);
                        Utils.GetFileHelper().TryDeleteFile(trimTemp);
                        sourcePath = mergeTemp;
                    }
                    else
                    {
                        Utils.GetFileHelper().TryDeleteFile(sourcePath);
                        sourcePath = repeatTemp;
                    }
                }
            }
            // Longer music is cut to the range length; this also runs when repeat is off. After
            // the repeat branch the music was shorter than the range, so this step does not run
            // there.
            if (musicTotalTime > (EndTime - BeginTime))
            {
                //音乐大于预设时间，裁剪掉多余的音乐
                var trimTemp = AudioTempFileHelper.GetNewTempFilePath();
                Utils.GetExecuteHelper().Run(sox_path, new ExecuteOptions
                {
                    Arguments = $"\"{sourcePath}\" \"{trimTemp}\" trim 0 {((float)(EndTime - BeginTime).TotalSeconds).ToString(CultureInfo.InvariantCulture)}",
                    WaitForExit = true
                });
                Utils.GetFileHelper().TryDeleteFile(sourcePath);
                sourcePath = trimTemp;
            }
            var mergeFilePath = AudioTempFileHelper.GetNewTempFilePath();
            // -m mixes the inputs and -v scales the file named right after it, so only the music's
            // volume changes while the saved range keeps its level.
            string arg = $"-m -v{r_bgmVolume.ToString(CultureInfo.InvariantCulture)} \"{sourcePath}\" \"{originalSourcePath}\" \"{mergeFilePath}\"";

            Utils.GetExecuteHelper().Run(sox_path, new ExecuteOptions
            {
                Arguments = arg,
                WaitForExit = true
            });


            Utils.GetFileHelper().TryDeleteFile(originalSourcePath);
            Utils.GetFileHelper().TryDeleteFile(sourcePath);
            //读取并返回
            var reader = AudioTempFileHelper.ConvertAudio(mergeFilePath, WaveFormat);
            // The temporary mix is removed once the reader has been created from it.
            Utils.GetFileHelper().TryDeleteFile(mergeFilePath);
            return reader;
        }
    }
}
