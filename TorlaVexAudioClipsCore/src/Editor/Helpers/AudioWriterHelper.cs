/*
 * Writes the audio read from a wave provider to a file whose format follows the output path's
 * extension. Save first looks the extension up, case-insensitively, in a table of direct writers.
 * When nothing matches, it renders the provider to a temporary WAV file and passes that file to
 * Convert, which runs the bundled ffmpeg.exe and then deletes the temporary file. The settings
 * decide the ffmpeg arguments: a null WaveFormat leaves format choices to ffmpeg, otherwise sample
 * rate and channels are forced and Quality selects a bitrate, a FLAC compression level or a
 * quality scale. Save treats a missing output file as failure.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Collections.Generic;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor.Helpers
{
    /// <summary>
    /// 声音写入帮助类
    /// </summary>
    public static class AudioWriterHelper
    {

        /// <summary>
        /// 所有拓展名对应的保存方法
        /// </summary>
        private static readonly Dictionary<string, Action<string, IWaveProvider, AudioWriterSettings>> r_s_saveDic = new Dictionary<string, Action<string, IWaveProvider, AudioWriterSettings>>(StringComparer.OrdinalIgnoreCase)
        { { ".wav", SaveWav }, { ".mp3", SaveMp3 }, { ".wma", SaveWma } };

        /// <summary>
        /// 将音频播放器的输出信息保存到输出路径指定文件
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="outputProvider"></param>
        public static void Save(string outputPath, IWaveProvider outputProvider)
        {
            // Default settings carry a null WaveFormat and a Quality of -1, so the conversion runs
            // ffmpeg without any sample-rate, channel or quality options.
            Save(outputPath, outputProvider, new AudioWriterSettings());
        }

        /// <summary>
        /// 将音频播放器的输出信息保存到输出路径指定文件
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="outputProvider"></param>
        /// <param name="settings"></param>
        public static void Save(string outputPath, IWaveProvider outputProvider, AudioWriterSettings settings)
        {
            // Path.GetExtension keeps the leading dot, so "song.MP3" gives ".MP3", and the table's
            // OrdinalIgnoreCase comparer matches it regardless of case.
            string ext = Path.GetExtension(outputPath);

            //如果是不需要转换的格式直接保存
            if (r_s_saveDic.TryGetValue(ext, out var func))
            {
                func(outputPath, outputProvider, settings);
            }
            else
            {
                // An extension with no table entry goes through a temporary WAV and ffmpeg, so the
                // bundled ffmpeg decides which target formats actually work.
                ConvertAndSave(outputPath, outputProvider, settings);
            }

            // Success is judged only by the file existing afterwards, because Convert does not
            // inspect ffmpeg's exit code or output; a run that writes nothing surfaces here as a
            // generic exception.
            if (!File.Exists(outputPath))
            {
                throw new Exception("save error");
            }
        }

        /// <summary>
        /// 保存为MP3格式的文件
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="outputProvider"></param>
        /// <param name="settings"></param>
        private static void SaveMp3(string outputPath, IWaveProvider outputProvider, AudioWriterSettings settings)
        {
            var format = settings.WaveFormat ?? outputProvider.WaveFormat;
            MediaType mediaType = MediaFoundationEncoder.SelectMediaType(AudioSubtypes.MFAudioFormat_MP3,
                format,
                settings.Quality);
            using (var encoder = new MediaFoundationEncoder(mediaType))
            {
                encoder.Encode(outputPath, outputProvider);
            }
        }

        /// <summary>
        /// 保存为WMA格式的文件
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="outputProvider"></param>
        /// <param name="settings"></param>
        private static void SaveWma(string outputPath, IWaveProvider outputProvider, AudioWriterSettings settings)
        {
            var format = settings.WaveFormat ?? outputProvider.WaveFormat;
            MediaType mediaType = MediaFoundationEncoder.SelectMediaType(AudioSubtypes.MFAudioFormat_WMAudioV8,
                format,
                settings.Quality);
            using (var encoder = new MediaFoundationEncoder(mediaType))
            {
                encoder.Encode(outputPath, outputProvider);
            }
        }

        /// <summary>
        /// 保存为WAV格式的文件
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="outputProvider"></param>
        /// <param name="settings"></param>
        private static void SaveWav(string outputPath, IWaveProvider outputProvider, AudioWriterSettings settings)
        {
            if (settings.WaveFormat is not null && !settings.WaveFormat.Equals(outputProvider.WaveFormat))
            {
                string tempPath = AudioTempFileHelper.GetNewTempFilePath(".wav");
                WaveFileWriter.CreateWaveFile(tempPath, outputProvider);

                string soxPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "SOX", "sox.exe");

                Utils.GetExecuteHelper().Run(soxPath, new ExecuteOptions()
                {
                    Arguments = $"\"{tempPath}\" -r {settings.WaveFormat.SampleRate} -c {settings.WaveFormat.Channels} \"{outputPath}\"",
                    WaitForExit = true
                });

                try
                {
                    File.Delete(tempPath);
                }
                catch { }
            }
            else
            {
                WaveFileWriter.CreateWaveFile(outputPath, outputProvider);
            }
        }

        /// <summary>
        /// 提供的格式不是WAV则转换后再保存
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="outputProvider"></param>
        /// <param name="settings"></param>
        private static void ConvertAndSave(string outputPath, IWaveProvider outputProvider, AudioWriterSettings settings)
        {
            string tempPath = AudioTempFileHelper.GetNewTempFilePath(".wav");
            try
            {
                // CreateWaveFile keeps reading the provider until it returns no more data, so the
                // provider is left at its end after a save.
                WaveFileWriter.CreateWaveFile(tempPath, outputProvider);
                Convert(tempPath, outputPath, settings);
            }
            finally
            {
                // Placed in finally, so the intermediate WAV is removed whether or not the
                // conversion throws.
                Utils.GetFileHelper().TryDeleteFile(tempPath);
            }
        }

        /// <summary>
        /// 转换格式
        /// </summary>
        /// <param name="inputPath"></param>
        /// <param name="outputPath"></param>
        /// <param name="settings"></param>
        public static void Convert(string inputPath, string outputPath, AudioWriterSettings settings)
        {
            // ffmpeg.exe is located under Libs\ffmpeg beside the running executable.
            string ffmpegPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "ffmpeg", "ffmpeg.exe");

            //不提供音频格式直接复制
            if (settings.WaveFormat is null)
            {
                // With no target format, ffmpeg picks codec and container from the output
                // extension. -y overwrites an existing file without prompting, which would
                // otherwise stall the wait for exit.
                string arguments = $"-i \"{inputPath}\" \"{outputPath}\" -y";

                Utils.GetExecuteHelper().Run(ffmpegPath, new ExecuteOptions()
                {
                    Arguments = arguments,
                    WaitForExit = true
                });
            }
            else
            {
                string arguments;
                // Quality picks the branch. Below 0 (the default -1), no quality option is passed.
                // Above 1000, it is bits per second: 128000 becomes 128000/1000f = 128, giving
                // -b:a 128k. From 0 to 1000 inclusive, it is a codec level. -map_metadata 0 copies
                // tags from the input.
                if (settings.Quality < 0)
                {
                    arguments = $"-i \"{inputPath}\" -ar {settings.WaveFormat.SampleRate} -ac {settings.WaveFormat.Channels} -map_metadata 0 \"{outputPath}\" -y";
                }
                else if (settings.Quality > 1000)
                {
                    //比特率格式
                    arguments = $"-i \"{inputPath}\" -ar {settings.WaveFormat.SampleRate} -ac {settings.WaveFormat.Channels} -b:a {settings.Quality / 1000f}k -map_metadata 0 \"{outputPath}\" -y";
                }
                else
                {
                    //压缩比
                    if (outputPath.EndsWith(".flac",StringComparison.OrdinalIgnoreCase))
                    {
                        // For FLAC the value becomes ffmpeg's compression level; for example, 5
                        // gives -compression_level 5, which changes encoding effort rather than
                        // the decoded audio.
                        arguments = $"-i \"{inputPath}\" -ar {settings.WaveFormat.SampleRate} -ac {settings.WaveFormat.Channels} -compression_level {settings.Quality} -map_metadata 0 \"{outputPath}\" -y";
                    }
                    else if (outputPath.EndsWith(".mmf",StringComparison.OrdinalIgnoreCase))
                    {
                        // .mmf output ignores Quality and adds -strict -2, which allows ffmpeg
                        // encoders marked experimental.
                        arguments = $"-i \"{inputPath}\" -ar {settings.WaveFormat.SampleRate} -ac {settings.WaveFormat.Channels} -strict -2 -map_metadata 0 \"{outputPath}\" -y";
                    }
                    else
                    {
                        // Other formats pass Quality as -qscale:a, whose meaning depends on the
                        // encoder ffmpeg chooses for the extension.
                        arguments = $"-i \"{inputPath}\" -ar {settings.WaveFormat.SampleRate} -ac {settings.WaveFormat.Channels} -qscale:a {settings.Quality}  -map_metadata 0 \"{outputPath}\" -y";
                    }
                }

                //执行格式转换
                Utils.GetExecuteHelper().RunAndGetOutput(ffmpegPath, new ExecuteOptions()
                {
                    Arguments = arguments,
                    WaitForExit = true,
                });
            }
        }
    }
}
