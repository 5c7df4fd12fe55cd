/*
 * Undoable removal of silent stretches in a range: BaseTransaction.Do runs a
 * RemoveSilenceEditToolProvider once, caches its output and restores the original on Undo.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 移除静音事务
    /// </summary>
    public class RemoveSilenceTransaction : BaseTransaction
    {
        /// <summary>
        /// 移除静音事务
        /// </summary>
        /// <param name="beginTime">检测静音的开始时间</param>
        /// <param name="endTime">检测静音的结束时间</param>
        public RemoveSilenceTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Reached only when no output file has been saved yet.
            return new RemoveSilenceEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
