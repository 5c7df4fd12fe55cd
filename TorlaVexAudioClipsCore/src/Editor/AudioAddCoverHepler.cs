/*
 * Reads and writes an audio file's cover picture and text tags by running the bundled ffmpeg.exe
 * and waiting for it to exit. GetAudioCover has ffmpeg copy the embedded picture stream to a .png
 * file and dump the tags in ffmetadata format to a .txt file, both in a per-user temp folder. It
 * then loads the picture and parses the text into an AudioCoverModel. SetAudioCover takes such a
 * model back: it muxes the source audio with the picture at AuidoCoverPath and sets the five tags,
 * each escaped for its quoted argument.
 */
using TorlaVex.AudioClips.Core.Model;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 添加音频封面帮助类
    /// </summary>
    public class AudioAddCoverHepler
    {
        /// <summary>
        /// 临时保存目录
        /// </summary>
        public static string TempDirectory
        {
            get
            {
                // The folder is checked on every read and created when missing, so callers can
                // write into it directly.
                var tempPath = Path.Combine(AppInfo.Current.UserDirectory, "CoverInfoTemp");
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                return tempPath;
            }
        }

        /// <summary>
        /// 获取封面信息
        /// </summary>
        /// <param name="filePath">音频文件路径</param>
        /// <returns></returns>
        public static AudioCoverModel GetAudioCover(string filePath)
        {
            // ffmpeg is always taken from the 64-bit build shipped under the executable's Libs
            // folder.
            string ffmpegPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "ffmpeg_x64", "ffmpeg.exe");
            var fileName = Path.GetFileNameWithoutExtension(filePath);
            var coverImagePath = Tools.FileNameCheckHelper.GetNewPathForDupes(Path.Combine(TempDirectory, $"{fileName}.png"));
            var txtInfoPath = Tools.FileNameCheckHelper.GetNewPathForDupes(Path.Combine(TempDirectory, $"{fileName}.txt"));
            // -map 0:v -c:v copy writes the picture stream to the .png path without re-encoding.
            // -f ffmetadata then writes the tags as key=value lines to the .txt path. Each path is
            // quoted so that spaces survive.
            var imageStartInfo = new ProcessStartInfo
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = ffmpegPath,
                Arguments = @" -i " + '\"' + filePath + '\"' + " -map 0:v -c:v copy " + '\"' + coverImagePath + '\"' + " -f ffmetadata " + '\"' + txtInfoPath + '\"',
            };
            using var ffmpeg = new Process { StartInfo = imageStartInfo };
            // The caller is blocked until ffmpeg exits. The exit code is not read, so the result
            // depends only on which files exist afterwards.
            ffmpeg.Start();
            ffmpeg.WaitForExit();
            // A null image, for instance when no picture file was produced, leaves both cover
            // fields unset while the tags are still used.
            var imageSource = LoadImage(coverImagePath);
            var audioCoverModel = GeAudioCoverTxtInfo(txtInfoPath);
            if (imageSource != null)
            {
                audioCoverModel.AuidoCover = imageSource;
                audioCoverModel.AuidoCoverPath = coverImagePath;
            }
            return audioCoverModel;
        }

        /// <summary>
        /// 设置封面
        /// </summary>
        /// <param name="audioCover">封面源文件路径</param>
        /// <param name="savePath">输出目录</param>
        /// <param name="sourcePath">音频源文件</param>
        /// <returns></returns>
        public static bool SetAudioCover(AudioCoverModel audioCover, string savePath, string sourcePath)
        {
            string ffmpegPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "ffmpeg_x64", "ffmpeg.exe");
            // -map 0 -map 1 takes all streams of the audio and of the picture. -c copy keeps them
            // without re-encoding, and each -metadata option replaces one tag in the output. -y
            // overwrites a file already at savePath, so what exists afterwards is this output.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = ffmpegPath,
                Arguments = $@" -y -i " + '\"' + sourcePath + '\"' + " -i " + '\"' + audioCover.AuidoCoverPath + '\"' + $" -map 0 -map 1 -c copy -metadata title=\"{EscapeArgument(audioCover.Auidotitle)}\" -metadata artist=\"{EscapeArgument(audioCover.Artist)}\" -metadata album=\"{EscapeArgument(audioCover.AuidoAlbum)}\"  -metadata date=\"{EscapeArgument(audioCover.AlbumTime)}\"  -metadata genre=\"{EscapeArgument(audioCover.Genre)}\"  \"" + savePath + "\" ",
            };
            using var ffmpeg = new Process { StartInfo = startInfo };
            ffmpeg.Start();
            ffmpeg.WaitForExit();
            // Success is judged only by the output file existing once ffmpeg has exited.
            if (File.Exists(savePath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 转义放在双引号内的命令行参数值
        /// </summary>
        /// <param name="value">参数值</param>
        /// <returns>转义后的参数值</returns>
        private static string EscapeArgument(string value)
        {
            // Null or empty is returned unchanged, so the tag is passed as an empty quoted pair.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var builder = new StringBuilder();
            var backslashes = 0;
            // Follows the Windows command-line rules: backslashes are literal unless they come
            // before a quote. A run of backslashes is therefore counted and written only once the
            // next character is known.
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // With n backslashes before a quote, 2n+1 are written. This yields n literal
                    // backslashes plus an escaped quote; for example, a\"b becomes a\\\"b.
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }
                builder.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled because the closing quote follows them; for
            // example, C:\x\ becomes C:\x\\.
            builder.Append('\\', backslashes * 2);
            return builder.ToString();
        }

        /// <summary>
        /// 传入路径实例化Imagesource
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        private static ImageSource LoadImage(string imagePath)
        {
            // Any failure while creating the bitmap gives null instead of an exception.
            try
            {
                var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(imagePath);
                bitmap.EndInit();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取附加信息文件中
        /// </summary>
        /// <param name="txtPath">附加信息文件</param>
        /// <returns>AudioCoverModel</returns>
        private static AudioCoverModel GeAudioCoverTxtInfo(string txtPath)
        {
            try
            {
                var audioCoverModel = new AudioCoverModel();
                // When the file is missing, an empty model is returned with every tag null.
                if (File.Exists(txtPath))
                {
                    string[] lines = File.ReadAllLines(txtPath);
                    var keyValues = new Dictionary<string, string>();
                    foreach (var line in lines)
                    {
                        var trimmed = line.Trim();
                        // In ffmetadata, lines starting with ';' are comments, such as the header.
                        // Lines without '=', such as section headers, are skipped as well.
                        if (trimmed.StartsWith(";") || !trimmed.Contains("="))
                        {
                            continue;
                        }
                        // The split is at the first '=' only, so "title=a=b" gives the key "title"
                        // and the value "a=b".
                        var parts = trimmed.Split(new[] { '=' }, 2);
                        var key = parts[0].Trim();
                        var value = parts[1].Trim();
                        // A later line with the same key overwrites the earlier one. Keys are
                        // case-sensitive and are looked up in lower case below.
                        keyValues[key] = value;
                    }

                    audioCoverModel.Auidotitle = keyValues.ContainsKey("title") ? keyValues["title"] : null;
                    audioCoverModel.Artist = keyValues.ContainsKey("artist") ? keyValues["artist"] : null;
                    audioCoverModel.AuidoAlbum = keyValues.ContainsKey("album") ? keyValues["album"] : null;
                    audioCoverModel.AlbumTime = keyValues.ContainsKey("date") ? keyValues["date"] : null;
                    audioCoverModel.Genre = keyValues.ContainsKey("genre") ? keyValues["genre"] : null;
                }

                return audioCoverModel;
            }
            catch (Exception)
            {
                // Any read or parse error gives null instead of a model.
                return null;
            }
        }
    }
}
