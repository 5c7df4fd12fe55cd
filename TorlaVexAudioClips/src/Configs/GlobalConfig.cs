namespace TorlaVex.AudioClips.Configs
{
    /// <summary>
    /// 全局状态
    /// </summary>
    public static class GlobalConfig
    {
        /// <summary>
        /// 是否正在退出程序
        /// </summary>
        public static bool IsExit { get; set; }
    }
}
