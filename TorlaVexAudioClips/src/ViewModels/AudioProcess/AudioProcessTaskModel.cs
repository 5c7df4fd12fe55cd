/*
 * Holds one queued audio job and the values the task list shows for it. The constructor wires the
 * progress events and then calls LoadFile, which reports success through its out flag. LoadFile
 * opens the source with FFmpegAudioDecodeStream to read its total time and records the file size
 * in megabytes. It then marks the job Loaded and picks the output folder from the FileArgs
 * save-path type, fetching cover art if asked. Any exception during loading turns into false
 * instead of propagating. Output path, cover, status and progress go through SetValue so bound
 * views see changes.
 */
using FFmpegCSharp.Streams;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.Enums;
using TorlaVexCleaner.Tool;
using TorlaVexUI;
using System;
using System.IO;
using System.Windows;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// 任务
    /// </summary>
    public class AudioProcessTaskModel : UIVm
    {
        /// <summary>
        /// Progress source for this job. Its ProgressValueChanged and Completed events are
        /// subscribed in the constructor and copy values into ExecuteProgress, so whoever drives it
        /// updates the bound progress.
        /// </summary>
        public readonly ProgressValueCalc _pvc = new ProgressValueCalc();
        #region 命令行使用参数

        public AudioToolType AudioToolType { get; set; }


        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName
        {
            get
            {
                // Computed from SourceFilePath on every read, so it stays null until LoadFile has
                // stored that path.
                return Path.GetFileName(SourceFilePath);
            }
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public double FileSize { get;set; }

        /// <summary>
        /// 文件时长
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// 源目录
        /// </summary>
        public string SourceFolder
        {
            get
            {
                // Also computed on each read; LoadFile and SetSavePath use it as the output folder
                // when the save-path type is not Custom.
                return Path.GetDirectoryName(SourceFilePath);
            }
        }
        /// <summary>
        /// 源文件路径
        /// </summary>
        public string SourceFilePath { get; set; }

        /// <summary>
        /// 输出目录
        /// </summary>
        protected string _outPutPath;
        /// <summary>
        /// 输出目录
        /// </summary>
        public string OutPutPath
        {
            get
            {
                return _outPutPath;
            }
            set
            {
                SetValue(ref _outPutPath, value); 
            }
        }

        #endregion

        #region 专辑封面

        protected Core.Model.AudioCoverModel _audioCover;

        /// <summary>
        /// 专辑封面
        /// </summary>
        public Core.Model.AudioCoverModel AudioCover
        {
            get
            {
                return _audioCover;
            }
            set
            {
                SetValue(ref _audioCover, value);
            }
        }
        #endregion

        #region UI使用的参数

        private TaskState _displayStatus = TaskState.None;
        /// <summary>
        /// 状态
        /// </summary>
        public TaskState DisplayStatus
        {
            get
            {
                return _displayStatus;
            }
            set
            {
                SetValue(ref _displayStatus, value);
            }
        }

        #region 进度值
        private double executeProgress = 0.0;
        /// <summary>
        /// 执行进度
        /// </summary>
        public double ExecuteProgress
        {
            get
            {
                return executeProgress;
            }
            set
            {
                SetValue(ref executeProgress, value);
                OnPropertyChanged(nameof(ExecuteProgressFormat));
            }
        }

        /// <summary>
        /// 执行进度
        /// </summary>
        public string ExecuteProgressFormat
        {
            // Treats ExecuteProgress as a 0 to 1 fraction: 0.456 gives "46", because the "0"
            // format rounds to a whole number.
            get => (ExecuteProgress * 100).ToString("0");
        }

        #endregion
        #region 构造函数

        public AudioProcessTaskModel(FileArgs fileArgs,out bool isSucceed)
        {
            // Handlers are attached before LoadFile runs, so the events are wired even on a model
            // whose load failed.
            _pvc.Completed += _pvc_Completed;
            _pvc.ProgressValueChanged += _pvc_ProgressValueChanged;
            isSucceed = LoadFile(fileArgs);
        }

        public bool LoadFile(FileArgs fileArgs)
        {
            try
            {
                // Opening the decoder is what checks the file: an unreadable or non-media source
                // throws here and LoadFile returns false. The stream is disposed as soon as
                // TotalTime has been read.
                using (FFmpegAudioDecodeStream stream = new FFmpegAudioDecodeStream(fileArgs.SourceFilePath))
                {
                    Duration = stream.TotalTime;
                }
                // FileInfo.Length throws for a missing file, which also ends in false. Rounded to
                // two places: 1,500,000 bytes is 1.4305 MB and is stored as 1.43.
                FileSize = Math.Round(GetFileSizeInMB(fileArgs.SourceFilePath),2);
                DisplayStatus = TaskState.Loaded;
                // Set only after the decode and size reads succeed, so a failed load leaves
                // SourceFilePath, FileName and SourceFolder null.
                SourceFilePath = fileArgs.SourceFilePath;
                // Any path type other than Custom falls back to the source file's own folder.
                if (fileArgs.PathType == SavePathType.Custom)
                {
                    OutPutPath = fileArgs.CustomPath;
                }
                else
                {
                    OutPutPath = SourceFolder;
                }
                // Cover lookup runs only when the caller asked for it; otherwise AudioCover stays
                // null.
                if (fileArgs.IsGetCoverInfo)
                {
                    AudioCover = AudioAddCoverHepler.GetAudioCover(fileArgs.SourceFilePath);
                }
                return true;
            }
            catch (Exception)
            {
                // Failures from the decoder, FileInfo or the cover lookup all collapse into false
                // with no detail kept. Properties set before the throw, such as Duration, keep
                // their values.
                return false;
            }
        }

        private void _pvc_ProgressValueChanged(object sender, ProgressValueChangedEventArgs e)
        {
            // The value is stored exactly as the calculator sends it; ExecuteProgressFormat
            // expects it to be a fraction.
            ExecuteProgress = e.Value;
        }

        private void _pvc_Completed(object sender, EventArgs e)
        {
            ExecuteProgress = 1;
        }
        #endregion

        #endregion
        #region 方法
        /// <summary>
        /// 获取音频文件的大小（以MB为单位）
        /// </summary>
        /// <param name="filePath">音频文件的路径</param>
        /// <returns>音频文件的大小（以MB为单位）</returns>
        public static double GetFileSizeInMB(string filePath)
        {
            // 创建 FileInfo 实例
            FileInfo fileInfo = new FileInfo(filePath);

            // 获取文件大小（以字节为单位）
            long fileSizeInBytes = fileInfo.Length;

            // 将字节转换为兆字节
            double fileSizeInMB = fileSizeInBytes / (1024.0 * 1024.0);

            // Divides by 1024 × 1024 and returns the value unrounded; LoadFile does the rounding
            // to two places.
            return fileSizeInMB;
        }
        #endregion
    }
}
