using System;

namespace TorlaVex.AudioClips.Core.Exceptions
{
    /// <summary>
    /// 属性未找到异常。
    /// </summary>
    public class AttributeNotFoundException : Exception
    {
        /// <summary>
        /// 属性未找到异常。
        /// </summary>
        public AttributeNotFoundException(string message) : base(message)
        {

        }

    }
}
