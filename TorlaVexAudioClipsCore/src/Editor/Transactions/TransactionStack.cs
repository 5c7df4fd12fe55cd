/*
 * Undo and redo history of edit steps, kept in two stacks. Push runs a new step, records it for
 * undo and discards the redo branch. Undo and Redo move the top step between the stacks, calling
 * Undo or Do on it against the given context. Steps are disposed only when cleared, so a step
 * popped by Undo stays alive for Redo.
 */
using System.Collections.Generic;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 音频编辑事务栈（支持撤销和重做功能）
    /// </summary>
    public class TransactionStack
    {
        /// <summary>
        /// 重做记录栈
        /// </summary>
        private Stack<ITransaction> _redoHistory = new Stack<ITransaction>();

        /// <summary>
        /// 撤销记录栈
        /// </summary>
        private Stack<ITransaction> _undoHistory = new Stack<ITransaction>();

        /// <summary>
        /// 是否可以撤销
        /// </summary>
        public bool CanUndo => _undoHistory.Count > 0;

        /// <summary>
        /// 可否重做
        /// </summary>
        public bool CanRedo => _redoHistory.Count > 0;

        /// <summary>
        /// 将音频转换状态推入到转换栈（原始记录将全被清除）
        /// </summary>
        /// <param name="transaction">音频转换状态信息</param>
        /// <param name="ctx">音频编辑器的上下文</param>
        public void Push(ITransaction transaction,TransactionContext ctx)
        {
            // Do runs before the step is recorded. If it throws, the step is not pushed and the
            // redo history is left as it was.
            transaction.Do(ctx);
            _undoHistory.Push(transaction);
            // A new edit makes any undone steps unreachable, so they are disposed to close their
            // readers.
            this.ClearRedoHistory();
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="ctx">音频编辑器的上下文</param>
        public void Undo(TransactionContext ctx)
        {
            if (!CanUndo) return;
            ITransaction info = _undoHistory.Pop();
            // The step restores its own snapshot into the context's editor.
            info.Undo(ctx);
            // The same instance is kept, and Do reuses its cached files when the step is redone.
            _redoHistory.Push(info);
        }

        /// <summary>
        /// 重做
        /// </summary>
        /// <param name="ctx">音频编辑器的上下文</param>
        public void Redo(TransactionContext ctx)
        {
            if (!CanRedo) return;
            ITransaction info = _redoHistory.Pop();
            // Redo runs the same Do, which reopens the saved output instead of recomputing the
            // edit.
            info.Do(ctx);
            _undoHistory.Push(info);
        }
        /// <summary>
        /// 清空撤销记录并释放记录资源
        /// </summary>
        private void ClearUndoHistory()
        {
            if (_undoHistory.Count > 0)
            {
                // The stack is copied and emptied first, so it is empty even if a Dispose throws
                // partway.
                var history = _undoHistory.ToArray();
                _undoHistory.Clear();
                foreach (var item in history)
                {
                    item.Dispose();
                }
            }
        }
        /// <summary>
        ///  清空重做文件并释放记录资源
        /// </summary>
        private void ClearRedoHistory()
        {
            if (_redoHistory.Count > 0)
            {
                // Items are disposed from a copy, after the stack has already been emptied.
                var history = _redoHistory.ToArray();
                _redoHistory.Clear();
                foreach (var item in history)
                {
                    item.Dispose();
                }
            }
        }
        /// <summary>
        /// 清空重做和撤销记录并释放记录资源
        /// </summary>
        public void Clear()
        {
            this.ClearUndoHistory();
            this.ClearRedoHistory();
        }
    }
}
