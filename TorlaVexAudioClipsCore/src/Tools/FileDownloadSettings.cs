/*
 * Plain settings and event-argument types for a file download: where to fetch from and write to,
 * with a read buffer size, plus the payloads for progress and state-change events.
 */
using System;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 文件下载设置
    /// </summary>
    public class FileDownloadSettings
    {
        public string FileUrl { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// 80 × 1024 = 81,920 bytes are read per chunk unless a caller sets another size.
        /// </summary>
        public int BufferLength { get; set; } = 1024 * 80;
    }

    /// <summary>
    /// 下载进度更新事件参数
    /// </summary>
    public class FileDownloadProgressUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Both sizes are in bytes, matching Speed's bytes per second.
        /// </summary>
        public long FileSize { get; }
        public long DownloadedSize { get; }
        /// <summary>
        /// 下载速度（字节/秒）
        /// </summary>
        public double Speed { get; }

        public FileDownloadProgressUpdateEventArgs(long fileSize, long downloadedSize, double speed)
        {
            FileSize = fileSize;
            DownloadedSize = downloadedSize;
            Speed = speed;
        }
    }

    /// <summary>
    /// 下载状态改变事件参数
    /// </summary>
    public class FileDownloadStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries both states, so a handler can react to particular transitions without tracking
        /// the previous state itself.
        /// </summary>
        public FileDownloadState OldState { get; }
        public FileDownloadState NewState { get; }

        public FileDownloadStateChangedEventArgs(FileDownloadState oldState, FileDownloadState newState)
        {
            OldState = oldState;
            NewState = newState;
        }
    }
}
