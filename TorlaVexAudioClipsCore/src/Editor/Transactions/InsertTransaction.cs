/*
 * Undoable insertion of another audio file at the given range. It stores the file path and builds
 * an InsertEditToolProvider for BaseTransaction.Do, which converts and caches the result and
 * restores the original on Undo.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 插入事务
    /// </summary>
    public class InsertTransaction : BaseTransaction
    {
        /// <summary>
        /// 插入文件名
        /// </summary>
        protected readonly string r_insertFileName;

        /// <summary>
        /// 实例化插入事务
        /// </summary>
        /// <param name="beginTime">插入的开始时间</param>
        /// <param name="endTime">插入的结束时间</param>
        /// <param name="insertFileName">插入文件名</param>
        public InsertTransaction(TimeSpan beginTime, TimeSpan endTime, string insertFileName) : base(beginTime, endTime)
        {
            r_insertFileName = insertFileName;
        }

        /// <summary>
        /// 创建编辑工具提供组件
        /// </summary>
        /// <returns>创建的组件</returns>
        protected override BaseAudioEditToolProvider CreateEditToolProvider()
        {
            // The path is read when the edit first runs, not when the transaction is created.
            return new InsertEditToolProvider(r_beginTime, r_endTime, r_insertFileName);
        }
    }
}
