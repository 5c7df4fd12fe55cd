/*
 * Manages the editor's scratch audio files in one folder under the user data directory.
 * GetNewTempFilePath hands out sequential names from a static counter. The conversion and
 * range-saving helpers each write a new file at such a path, all under one shared lock. Clear
 * deletes whatever it can from the folder and resets the counter when nothing was left behind.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Tools;
using System;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor.Helpers
{
    /// <summary>
    /// 音频临时文件帮助类
    /// </summary>
    public static class AudioTempFileHelper
    {
        //IO锁（防止没有完成操作余下生成新文件）
        public static object LockObject { get; } = new object();
        /// <summary>
        /// 临时文件夹
        /// </summary>
        public static string TempFileDirectory
        {
            get
            {
                return Path.Combine(AppInfo.Current.UserDataDirectory, "audio_temps");
            }
        }
        /// <summary>
        /// 当前临时文件目录
        /// </summary>
        public static string CurrentTempFilePath { get; private set; }
        /// <summary>
        /// 当前临时文件索引号
        /// </summary>
        public static int CurrentIndex { get; private set; } = 0;
        /// <summary>
        /// 获取新的临时文件路径
        /// </summary>
        /// <param name="ext">扩展名</param>
        /// <returns>临时文件路径</returns>
        public static string GetNewTempFilePath(string ext = ".wav")
        {
            // The lock keeps the counter and CurrentTempFilePath consistent across threads. C#
            // locks are reentrant, so the helpers below can call this while already holding the
            // lock.
            lock (LockObject)
            {
                Directory.CreateDirectory(TempFileDirectory);
                // Names run a_0.wav, a_1.wav and onward. ext is appended as given, so it must
                // include its dot.
                CurrentTempFilePath = Path.Combine(TempFileDirectory, string.Format("a_{0}{1}", CurrentIndex++, ext));
                return CurrentTempFilePath;
            }
        }
        /// <summary>
        /// 转换音频并获取音频路径
        /// </summary>
        /// <param name="path">音频路径</param>
        /// <param name="waveFormat">音频格式</param>
        /// <returns>转换后的路径</returns>
        public static string ConvertAudioAndGetPath(string path,WaveFormat waveFormat)
        {
            lock (LockObject)
            {
                var distFileName = GetNewTempFilePath();
                // The lock is held through the whole conversion, so no other temp path is handed
                // out until this file is written.
                AudioWriterHelper.Convert(path, distFileName, new AudioWriterSettings { WaveFormat = waveFormat });
                return distFileName;
            }
        }
        /// <summary>
        /// 转换音频并获取读取器
        /// </summary>
        /// <param name="path">音频路径</param>
        /// <param name="waveFormat">音频格式</param>
        /// <returns>音频读取器</returns>
        public static AudioFileReader ConvertAudio(string path, WaveFormat waveFormat = null)
        {
            // Every call yields a new converted file. The caller owns the reader, and the file
            // stays on disk until Clear.
            return new AudioFileReader(ConvertAudioAndGetPath(path,waveFormat));
        }
        /// <summary>
        /// 保存音频片段
        /// </summary>
        /// <param name="provider">数据源</param>
        /// <param name="start">起始时间</param>
        /// <param name="end">终止时间</param>
        /// <param name="ext">扩展名</param>
        /// <returns>播放器</returns>
        public static string SaveAudio(ISampleProvider provider, TimeSpan start, TimeSpan end, string ext = ".wav")
        {
            lock (LockObject)
            {
                string distFile = GetNewTempFilePath(ext);
                // The range provider limits writing to the start-to-end slice, so only that part
                // of the provider is saved.
                var tool = new SelectedRangeEditToolProvider(start, end);
                tool.Init(provider);
                AudioWriterHelper.Save(distFile, tool);
                return distFile;
            }
        }
        /// <summary>
        /// 清理
        /// </summary>
        public static void Clear()
        {
            lock (LockObject)
            {
                // Delete errors, such as a file still held open, are ignored one file at a time,
                // and a missing folder is ignored as a whole.
                var kept = false;
                try
                {
                    string[] paths = Directory.GetFiles(TempFileDirectory);
                    foreach (string path in paths)
                        try { File.Delete(path); } catch { kept = true; }
                }
                catch { }
                // Numbering starts again at a_0 after clearing, unless a file was kept: then it goes
                // on, so no new temp path names a file still held open.
                if (!kept) CurrentIndex = 0;
            }
        }
    }
}
