namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 文件大小单位
    /// </summary>
    public enum FileSizeUnit
    {
        /// <summary>
        /// 字节
        /// </summary>
        Bytes,

        /// <summary>
        /// KB
        /// </summary>
        KB,

        /// <summary>
        /// MB
        /// </summary>
        MB,

        /// <summary>
        /// GB
        /// </summary>
        GB,

        /// <summary>
        /// TB
        /// </summary>
        TB,

        /// <summary>
        /// PB
        /// </summary>
        PB
    }
}
