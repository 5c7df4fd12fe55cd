/*
 * Undoable speed change over a time range. It stores the speed factor and the quality flag and
 * turns them into an AudioSpeedChangeEditToolProvider when BaseTransaction.Do needs the edited
 * audio. File snapshots, undo and redo come from the base class.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 音频变速事务
    /// </summary>
    public class AudioSpeedChangeTransaction : BaseTransaction
    {
        /// <summary>
        /// 变速倍数
        /// </summary>
        protected readonly float r_speed;
        /// <summary>
        /// 采用高质量变速
        /// </summary>
        protected readonly bool r_highQuality;

        /// <summary>
        /// 实例化音频变速事务
        /// </summary>
        /// <param name="beginTime">音频变速的开始时间</param>
        /// <param name="endTime">音频变速的结束时间</param>
        /// <param name="speed">变速倍数</param>
        /// <param name="highQuality">采用高质量变速</param>
        public AudioSpeedChangeTransaction(TimeSpan beginTime, TimeSpan endTime, float speed, bool highQuality) : base(beginTime, endTime)
        {
            r_speed = speed;
            r_highQuality = highQuality;
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // This is only reached on a first Do, because a redo reuses the output file already
            // saved.
            return new AudioSpeedChangeEditToolProvider(r_beginTime, r_endTime, r_speed, r_highQuality);
        }
    }
}
