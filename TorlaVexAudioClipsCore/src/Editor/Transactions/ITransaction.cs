using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 音频编辑事务接口
    /// </summary>
    public interface ITransaction : IDisposable
    {
        /// <summary>
        /// 执行事务
        /// </summary>
        /// <param name="ctx"></param>
        void Do(TransactionContext ctx);

        /// <summary>
        /// 撤销事务
        /// </summary>
        /// <param name="ctx"></param>
        void Undo(TransactionContext ctx);
    }
}
