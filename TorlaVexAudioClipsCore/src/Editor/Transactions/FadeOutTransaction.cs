/*
 * Undoable fade-out over a time range: BaseTransaction.Do runs a FadeOutEditToolProvider once,
 * caches its output and restores the saved original on Undo.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 渐出事务
    /// </summary>
    public class FadeOutTransaction : BaseTransaction
    {
        /// <summary>
        /// 渐出事务
        /// </summary>
        /// <param name="beginTime">渐出事务的开始时间</param>
        /// <param name="endTime">渐出事务的结束时间</param>    
        public FadeOutTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Reached only when no output file has been saved yet.
            return new FadeOutEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
