using System.ComponentModel;

namespace TorlaVex.AudioClips.Core.Enums
{
    /// <summary>
    /// 降噪处理等级枚举
    /// </summary>
    public enum NoiseReductionLevelEnum
    {
        /// <summary>
        /// 低
        /// </summary>
        [Description("低")]
        Low,

        /// <summary>
        /// 中
        /// </summary>
        [Description("中")]
        Medium,

        /// <summary>
        /// 高
        /// </summary>
        [Description("高")]
        High,

        /// <summary>
        /// 极高
        /// </summary>
        [Description("极高")]
        ExtremelyHigh
    }
}
