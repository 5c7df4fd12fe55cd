using System.ComponentModel;
using System.Security.Policy;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 降噪音量
    /// </summary>
    public enum NoiseLevel
    {
        /// <summary>
        /// 低
        /// </summary>
        [Description("低")]
        Low = 10,

        /// <summary>
        /// 中
        /// </summary>
        [Description("中")]
        Medium = 15,

        /// <summary>
        /// 高
        /// </summary>
        [Description("高")]
        High = 21,
        
        /// <summary>
        /// 极高
        /// </summary>
        [Description("极高")]
        VeryHigh = 30
    }
}
