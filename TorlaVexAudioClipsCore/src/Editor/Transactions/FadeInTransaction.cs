/*
 * Undoable fade-in over a time range: BaseTransaction.Do runs a FadeInEditToolProvider once,
 * caches its output and restores the saved original on Undo.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 渐入事物
    /// </summary>
    public class FadeInTransaction : BaseTransaction
    {
        /// <summary>
        /// 实例化渐入事物
        /// </summary>
        /// <param name="beginTime">渐入开始时间</param>
        /// <param name="endTime">渐入结束时间</param>
        public FadeInTransaction(TimeSpan beginTime, TimeSpan endTime) : base(beginTime, endTime)
        {
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Reached only when no output file has been saved yet.
            return new FadeInEditToolProvider(r_beginTime, r_endTime);
        }
    }
}
