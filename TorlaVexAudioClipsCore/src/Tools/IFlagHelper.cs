using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 标记帮助类接口
    /// </summary>
    [DefaultImplementType(typeof(FlagHelper))]
    public interface IFlagHelper : IHelper
    {
        /// <summary>
        /// 标记文件存放路径
        /// </summary>
        string FlagDirectory { get; }

        /// <summary>
        /// 设置标记
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool SetFlag(string name);

        /// <summary>
        /// 删除标记
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool RemoveFlag(string name);

        /// <summary>
        /// 标记是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool HasFlag(string name);
    }
}
