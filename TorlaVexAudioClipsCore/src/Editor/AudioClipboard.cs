/*
 * Keeps one copied audio range as a temporary WAV file, whose path is held in a static property.
 * SetData writes the range from start to end of a sample provider into a new temp file. GetData
 * opens the current file for reading. Both take LockObject, so a copy and a read never overlap.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using System;
using System.IO;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 音频片段剪切板。
    /// </summary>
    public static class AudioClipboard
    {
        /// <summary>
        /// 当前拷贝的音频文件路径。
        /// </summary>
        public static string CurrentCopyFilePath { get; private set; }

        /// <summary>
        /// 异步线程锁。
        /// </summary>
        public static object LockObject { get; } = new object();

        /// <summary>
        /// 获取剪切板中的音频数据。
        /// </summary>
        /// <returns>音频数据读取器。</returns>
        public static AudioFileReader GetData()
        {
            lock (LockObject)
            {
                try
                {
                    // Returns null when nothing has been copied yet or the file is gone;
                    // File.Exists is false for a null path.
                    if (!File.Exists(CurrentCopyFilePath))
                        return null;

                    // Each call opens a new reader on the file, which the caller must dispose.
                    return new AudioFileReader(CurrentCopyFilePath);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 设置剪切板中的音频数据。
        /// </summary>
        /// <param name="provider">音频数据提供器。</param>
        /// <param name="start">开始拷贝的位置。</param>
        /// <param name="end">结束拷贝的位置。</param>
        public static void SetData(ISampleProvider provider, TimeSpan start, TimeSpan end)
        {
            // A null provider leaves the previous clip in place.
            if (provider == null)
                return;


            lock (LockObject)
            {
                try
                {
                    // Each copy gets a fresh temp path, and the property takes it only once the
                    // save has run, so a failed copy keeps the previous clip.
                    var copyFilePath = AudioTempFileHelper.GetNewTempFilePath(".wav");

                    // The provider is wrapped so that only the selected range from start to end is
                    // written.
                    var selectdRangeProvider = new SelectedRangeEditToolProvider(start, end);
                    selectdRangeProvider.Init(provider);

                    AudioWriterHelper.Save(copyFilePath, selectdRangeProvider);
                    CurrentCopyFilePath = copyFilePath;
                }
                catch
                {

                }
            }
        }
    }
}
