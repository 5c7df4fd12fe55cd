/*
 * Undoable step that trims the audio to a chosen range. SelectedRangeEditToolProvider's output
 * becomes the new audio, and as a selected-range tool it sets the new selection to cover all of
 * it.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 选中范围事务
    /// </summary>
    public class SelectRangeTransaction : BaseTransaction
    {
        /// <summary>
        /// 实例化选中范围事务
        /// </summary>
        /// <param name="beginTime">选中范围开始时间点</param>
        /// <param name="endTime">选中范围结束时间点</param>
        public SelectRangeTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>提供组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Built only on a first Do.
            return new SelectedRangeEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
