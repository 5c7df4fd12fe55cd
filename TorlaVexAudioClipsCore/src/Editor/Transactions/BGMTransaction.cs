/*
 * Undoable step that lays background music over a time range. It stores the music file path,
 * volume and repeat flag, and passes them to BGMEditToolProvider when BaseTransaction.Do first
 * runs the edit. Snapshots, undo and redo come from the base class.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 添加背影音乐事务
    /// </summary>
    public class BGMTransaction : BaseTransaction
    {
        /// <summary>
        /// 背影音乐来源
        /// </summary>
        private readonly string r_bgmFilePath;
        /// <summary>
        /// 是否重复
        /// </summary>
        private readonly bool r_bgmRepeat;
        /// <summary>
        /// 音量大小
        /// </summary>
        private readonly float r_bgmVolume;

        /// <summary>
        /// 添加背景音乐事务
        /// </summary>
        /// <param name="beginTime">添加背景音乐的开始时间</param>
        /// <param name="endTime">添加背景音乐的结束时间</param>
        /// <param name="bgmFilePath">背景音乐的文件路径</param>
        /// <param name="bgmVolume">背景音乐的放音音量</param>
        /// <param name="bgmRepeat">背景音乐的循环模式</param>

        public BGMTransaction(TimeSpan beginTime, TimeSpan endTime, string bgmFilePath, float bgmVolume, bool bgmRepeat) : base(beginTime, endTime)
        {
            r_bgmFilePath = bgmFilePath;
            r_bgmRepeat = bgmRepeat;
            r_bgmVolume = bgmVolume;
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // Volume is passed before the repeat flag here, the reverse of this constructor's
            // order.
            return new BGMEditToolProvider(r_beginTime, r_endTime, r_bgmFilePath, r_bgmVolume, r_bgmRepeat);
        }
    }
}
