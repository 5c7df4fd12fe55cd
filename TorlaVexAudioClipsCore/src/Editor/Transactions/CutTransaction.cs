/*
 * Undoable removal of a time range: BaseTransaction.Do runs a CutEditToolProvider over the range
 * once and caches the result, and Undo restores the saved original.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 切除事务
    /// </summary>
    public class CutTransaction : BaseTransaction
    {
        /// <summary>
        /// 实例化切除事务
        /// </summary>
        /// <param name="beginTime">切除的开始时间</param>
        /// <param name="endTime">切除的结束时间</param>
        public CutTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Only the range is needed, because the base class supplies the source audio.
            return new CutEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
