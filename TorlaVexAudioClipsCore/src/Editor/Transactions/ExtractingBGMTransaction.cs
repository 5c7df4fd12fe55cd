/*
 * Undoable step that replaces the audio with the output of ExtractingBGMEditToolProvider run over
 * the given range, with caching and undo handled by BaseTransaction.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 提取背景音乐事务
    /// </summary>
    public class ExtractingBGMTransaction : BaseTransaction
    {
        /// <summary>
        /// 实例化提取背景音乐事务
        /// </summary>
        /// <param name="beginTime">提取背景音乐开始时间</param>
        /// <param name="endTime">提取背景音乐结束时间</param>
        public ExtractingBGMTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Built only on a first Do, with the original range.
            return new ExtractingBGMEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
