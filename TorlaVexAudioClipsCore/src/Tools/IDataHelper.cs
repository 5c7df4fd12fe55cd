using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 数据帮助类接口
    /// </summary>
    [DefaultImplementType(typeof(DataHelper))]
    public interface IDataHelper : IHelper
    {
        /// <summary>
        /// 设置指定名称的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Set<T>(string key, T value);

        /// <summary>
        /// 获取指定名称的值如果没有则返回默认值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        T GetOrDefault<T>(string key, T defaultValue = default);

        /// <summary>
        /// 获取是否存在名称值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool Has(string key);
    }
}
