/*
 * Attaches to an interface the concrete type meant to implement it, as the helper interfaces here
 * do with their implementation classes. The type passes through Verify when the attribute is built
 * and cannot change afterwards.
 */
using TorlaVex.AudioClips.Core.Tools;
using System;

namespace TorlaVex.AudioClips.Core.Attributes
{
    /// <summary>
    /// 设置默认实现类型特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class DefaultImplementTypeAttribute : Attribute
    {
        /// <summary>
        /// 实现类型
        /// </summary>
        public Type ImplementType { get; }

        /// <summary>
        /// 默认实现类型特性
        /// </summary>
        /// <param name="implementType"></param>
        public DefaultImplementTypeAttribute(Type implementType)
        {
            Verify.IsNull(implementType, nameof(implementType));

            ImplementType = implementType;
        }
    }
}
