/*
 * Replaces the selected range with one of the two stems Spleeter separates it into. The range is
 * saved to a temporary file, and SpleeterCLI runs its two-stem model on it from the tool's own
 * folder. The output paths are parsed from the console text, and SelectPath chooses which file
 * becomes the replacement. Both stem files are deleted whether or not loading succeeds.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 提取背景音
    /// </summary>
    public class ExtractingBGMEditToolProvider : BaseReplaceEditToolProvider
    {
        public ExtractingBGMEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {

        }
        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new ExtractingBGMEditToolProvider(BeginTime, EndTime);
        }

        protected override AudioFileReader LoadReplaceAudio()
        {
            //1，保存文件，修改文件
            //保存修改的区域为临时文件
            var sourcePath = AudioTempFileHelper.SaveAudio(CloneSourceProvider(), BeginTime, EndTime);
            var spleeterRootPath = Path.Combine(AppInfo.Current.ExeDirectory, "Libs", "spleeter");
            var spleeterPath = Path.Combine(spleeterRootPath, "SpleeterCLI.exe");
            var output = Utils.GetExecuteHelper().RunAndGetOutput(spleeterPath, new ExecuteOptions
            {
                Arguments = $"-m 2stems \"{sourcePath}\"",
                WaitForExit = true,
                WorkingDirectory = spleeterRootPath,
            });
            var paths = GetFilePaths(output);
            var targetPath = SelectPath(paths);

            // Any conversion failure is rethrown as a generic extraction error; the finally block
            // still removes the stem files.
            try
            {
                return AudioTempFileHelper.ConvertAudio(targetPath, WaveFormat);
            }
            catch
            {
                throw new Exception("提取失败");
            }
            finally
            {
                foreach (var path in paths)
                {
                    Utils.GetFileHelper().TryDeleteFile(path);
                }
            }
        }

        /// <summary>
        /// Takes the second listed file; subclasses choose another by overriding.
        /// </summary>
        protected virtual string SelectPath(string[] paths)
        {
            return paths[1];
        }

        /// <summary>
        /// Scans for the line containing "Output files:" and takes the next two non-empty lines as
        /// paths. For output ending in "Output files:", "a.wav", "b.wav", the result is {a.wav,
        /// b.wav}; fewer than two following lines throw.
        /// </summary>
        protected virtual string[] GetFilePaths(string outputStr)
        {
            var state = 0;
            var firstPath = "";
            var secondPath = "";
            foreach (var line in outputStr.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.IndexOf("Output files:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    state = 1;
                }
                else if (state == 1)
                {
                    firstPath = line;
                    state = 2;
                }
                else if (state == 2)
                {
                    secondPath = line;
                    state = 3;
                }
                else if (state == 3)
                {
                    break;
                }
            }

            if (state != 3)
            {
                throw new Exception("提取失败");
            }
            return new[] { firstPath, secondPath };
        }
    }
}
