/*
 * Undoable step that replaces the audio with the output of ExtractingVocalsEditToolProvider run
 * over the given range, with caching and undo handled by BaseTransaction.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 提取人声事务
    /// </summary>
    public class ExtractingVocalsTransaction : BaseTransaction
    {
        /// <summary>
        /// 实例化提取人声事务
        /// </summary>
        /// <param name="beginTime">提取人声开始时间</param>
        /// <param name="endTime">提取人声结束时间</param>
        public ExtractingVocalsTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Built only on a first Do, with the original range.
            return new ExtractingVocalsEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
