using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 声音音量事务
    /// </summary>
    public class VolumeTransaction : BaseTransaction
    {
        /// <summary>
        /// 音量大小
        /// </summary>
        protected readonly float r_volume;
        /// <summary>
        /// 实例化声音音量事务
        /// </summary>
        /// <param name="beginTime">音量变更开始时间</param>
        /// <param name="endTime">音量变更的结束时间</param>
        /// <param name="volume">音量大小</param>
        public VolumeTransaction(TimeSpan beginTime, TimeSpan endTime, float volume) : base(beginTime, endTime)
        {
            r_volume = volume;
        }
        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            return new VolumeEditToolProvider(r_beginTime, r_endTime, r_volume);
        }
    }
}
