/*
 * Undoable insertion of silence. It stores the silence length along with the range and builds an
 * InsertSilenceEditToolProvider for BaseTransaction.Do, which caches the result for redo and
 * restores the original on Undo.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 插入静音事务
    /// </summary>
    public class InsertSilenceTransaction : BaseTransaction
    {
        /// <summary>
        /// 静音时间段
        /// </summary>
        protected TimeSpan r_duration;
        /// <summary>
        /// 实例化插入静音事务
        /// </summary>
        /// <param name="beginTime">插入静音的开始时间</param>
        /// <param name="endTime">插入静音的结束时间</param>
        /// <param name="duration">静音时长</param>
        public InsertSilenceTransaction(TimeSpan beginTime, TimeSpan endTime, TimeSpan duration) : base(beginTime, endTime)
        {
            r_duration = duration;
        }
        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // The range and the length of silence are passed through as given.
            return new InsertSilenceEditToolProvider(r_beginTime, r_endTime, r_duration);
        }
    }
}
