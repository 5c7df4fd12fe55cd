using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;
using System;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 文件下载帮助类
    /// </summary>
    [DefaultImplementType(typeof(FileDownloadHelper))]
    public interface IFileDownloadHelper : IHelper
    {
        /// <summary>
        /// 文件大小
        /// </summary>
        long FileSize { get; }

        /// <summary>
        /// 已经下载的大小
        /// </summary>
        long DownloadedSize { get; }

        /// <summary>
        /// 是否会分析下载速度
        /// </summary>
        bool MonitorDownloadProgress { get; set; }

        /// <summary>
        /// 下载设置
        /// </summary>
        FileDownloadSettings Settings { get; }

        /// <summary>
        /// 当前状态
        /// </summary>
        FileDownloadState State { get; }

        /// <summary>
        /// 最后发生的错误
        /// </summary>
        Exception LastError { get; }

        /// <summary>
        /// 文件下载时用于改变事件
        /// </summary>
        event EventHandler<FileDownloadProgressUpdateEventArgs> FileDownloadProgressUpdate;

        /// <summary>
        /// 文件下载状态改变时触发的事件
        /// </summary>
        event EventHandler<FileDownloadStateChangedEventArgs> FileDownloadStateChanged;

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        Task Start(FileDownloadSettings settings);

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileUrl"></param>
        /// <param name="filePath"></param>
        /// <param name="bufferLength"></param>
        Task Start(string fileUrl, string filePath, int bufferLength = 1024 * 80);

        /// <summary>
        /// 结束文件下载
        /// </summary>
        void Stop();
    }
}
