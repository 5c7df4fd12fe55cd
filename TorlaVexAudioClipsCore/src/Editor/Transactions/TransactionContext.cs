/*
 * Shared state that transactions act on: the editor they re-initialize plus nullable selection and
 * play times. The transactions shown set BeginTime and EndTime on Do and Undo but never touch
 * CurrentTime.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 事物上下文
    /// </summary>
    public class TransactionContext
    {
        /// <summary>
        /// 音频编辑器
        /// </summary>
        public AudioEditorProvider Editor { get; }
        /// <summary>
        /// 编辑器播放开始时间点
        /// </summary>
        public TimeSpan? BeginTime { get; set; }
        /// <summary>
        /// 编辑器播放结束时间点
        /// </summary>
        public TimeSpan? EndTime { get; set; }
        /// <summary>
        /// 编辑器当前播放时间点
        /// </summary>
        public TimeSpan? CurrentTime { get; set; }
        /// <summary>
        /// 实例化编辑器
        /// </summary>
        /// <param name="editor"></param>
        public TransactionContext(AudioEditorProvider editor)
        {
            // The editor is fixed for the context's lifetime, while the times stay null until set.
            this.Editor = editor;
        }
    }
}
