namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 文件下载状态
    /// </summary>
    public enum FileDownloadState
    {
        /// <summary>
        /// 未开始
        /// </summary>
        Unstart,

        /// <summary>
        /// 正在开始
        /// </summary>
        Starting,

        /// <summary>
        /// 正在下载
        /// </summary>
        Downloading,

        /// <summary>
        /// 下载完成
        /// </summary>
        Completed,

        /// <summary>
        /// 正在停止
        /// </summary>
        Stopping,

        /// <summary>
        /// 已停止
        /// </summary>
        Stopped,

        /// <summary>
        /// 错误
        /// </summary>
        Error
    }
}
