namespace TorlaVex.AudioClips.Core
{
    /// <summary>
    /// 音频播放状态
    /// </summary>
    public enum AudioPlayState
    {
        /// <summary>
        /// 正在停止状态
        /// </summary>
        Stopped,

        /// <summary>
        /// 正在播放状态
        /// </summary>
        Playing,

        /// <summary>
        /// 正在暂停状态
        /// </summary>
        Paused
    }
}
