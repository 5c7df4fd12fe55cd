using System.ComponentModel;

namespace TorlaVex.AudioClips.Core.Enums
{
    /// <summary>
    /// 音调高低枚举
    /// </summary>
    public enum ToneSandhiLevelEnum
    {
        /// <summary>
        /// +1键（+半音）
        /// </summary>
        [Description("+1键（+半音）")]
        AddOneKey,

        /// <summary>
        /// +2键
        /// </summary>
        [Description("+2键")]
        AddTwoKey,

        /// <summary>
        /// +3键
        /// </summary>
        [Description("+3键")]
        AddThreeKey,

        /// <summary>
        /// +4键
        /// </summary>
        [Description("+4键")]
        AddFourKey,

        /// <summary>
        /// +5键
        /// </summary>
        [Description("+5键")]
        AddFiveKey,

        /// <summary>
        /// +6键
        /// </summary>
        [Description("+6键")]
        AddSixKey
    }
}
