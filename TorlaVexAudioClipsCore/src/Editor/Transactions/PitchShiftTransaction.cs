/*
 * Undoable pitch change over a range. It stores the shift value and builds a
 * PitchShiftEditToolProvider for BaseTransaction.Do, which runs SoX once and reuses the saved
 * output when the step is redone.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 声音变调事务
    /// </summary>
    public class PitchShiftTransaction : BaseTransaction
    {
        /// <summary>
        /// 变调等级
        /// </summary>
        protected readonly int r_pitchShift;
        /// <summary>
        /// 实例化声音变调事务
        /// </summary>
        /// <param name="beginTime">变更开始时间</param>
        /// <param name="endTime">变更的结束时间</param>
        /// <param name="pitchShift">变调等级</param>
        public PitchShiftTransaction(TimeSpan beginTime, TimeSpan endTime, int pitchShift) : base(beginTime, endTime)
        {
            r_pitchShift = pitchShift;
        }
        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // The shift goes to the tool unchanged, which passes it to SoX's pitch effect.
            return new PitchShiftEditToolProvider(r_beginTime, r_endTime, r_pitchShift);
        }
    }
}
