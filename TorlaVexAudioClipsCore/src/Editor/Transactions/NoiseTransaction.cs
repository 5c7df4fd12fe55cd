/*
 * Undoable noise reduction over a range. It stores the NoiseLevel and builds a
 * NoiseEditToolProvider for BaseTransaction.Do, which runs the SoX steps once and reuses the saved
 * output on redo.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 声音噪声事务
    /// </summary>
    public class NoiseTransaction : BaseTransaction
    {
        /// <summary>
        /// 噪声等级
        /// </summary>
        private readonly NoiseLevel r_level;

        /// <summary>
        /// 实例化声音噪声变更事务
        /// </summary>
        /// <param name="beginTime">变更噪声开始时间</param>
        /// <param name="endTime">变更噪声的结束时间</param>
        /// <param name="level">噪声等级</param>
        public NoiseTransaction(TimeSpan beginTime, TimeSpan endTime, NoiseLevel level) : base(beginTime, endTime)
        {
            r_level = level;
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // The level chosen at construction is passed through unchanged.
            return new NoiseEditToolProvider(r_beginTime, r_endTime, r_level);
        }
    }
}
