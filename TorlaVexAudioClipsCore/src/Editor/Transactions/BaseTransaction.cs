/*
 * Shared undo and redo logic for audio edits, built on temp files. The first Do saves a copy of
 * the editor's current audio as the old file, runs the subclass's edit tool over a clone of the
 * source, and saves the tool's output as the new file. Later Do calls reuse both files. Do and
 * Undo reopen the matching file, re-init the editor with it and set the context's selection.
 * Dispose closes the readers but leaves the temp files on disk.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using System;

namespace TorlaVex.AudioClips.Core.Editor.Transactions
{
    /// <summary>
    /// 基础事务组件
    /// </summary>
    public abstract class BaseTransaction : ITransaction, IDisposable
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        protected readonly TimeSpan r_beginTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        protected readonly TimeSpan r_endTime;
        /// <summary>
        /// 新的文件名
        /// </summary>
        protected string _newFileName;
        /// <summary>
        /// 旧的文件名
        /// </summary>
        protected string _oldFileName;
        /// <summary>
        /// 新的文件音频读取器
        /// </summary>
        protected NAudio.Wave.AudioFileReader _newProvider;
        /// <summary>
        /// 旧的文件音频读取器
        /// </summary>
        protected NAudio.Wave.AudioFileReader _oldProvder;
        /// <summary>
        /// 新的开始时间
        /// </summary>
        protected TimeSpan _newBeginTime;
        /// <summary>
        /// 新的结束时间
        /// </summary>
        protected TimeSpan _newEndTime;

        /// <summary>
        /// 基础事务组件
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        public BaseTransaction(TimeSpan beginTime, TimeSpan endTime)
        {
            r_beginTime = beginTime;
            r_endTime = endTime;
        }

        /// <summary>
        /// 创建编辑组件
        /// </summary>
        /// <returns>编辑组件</returns>
        protected abstract BaseAudioEditToolProvider CreateEditToolProvider();
        
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="ctx">事务上下文</param>
        public virtual void Do(TransactionContext ctx)
        {
            if (string.IsNullOrWhiteSpace(_oldFileName))
            {
                _oldFileName = AudioTempFileHelper.GetNewTempFilePath();
                // The snapshot is taken only once, so a redo after an undo never overwrites the
                // pre-edit audio with edited audio.
                AudioWriterHelper.Save(_oldFileName, ctx.Editor.Clone());
            }

            // A reader left from an earlier Do is closed before a new one is opened on the same
            // file.
            _newProvider?.Dispose();
            if (string.IsNullOrWhiteSpace(_newFileName))
            {
                // The tool is disposed once its output is saved, and every later Do reads that
                // saved file instead.
                using (var editTool = CreateEditToolProvider())
                {
                    // The tool is fed a clone of the editor's source rather than the editor
                    // itself.
                    editTool.Init(ctx.Editor.CloneSourceProvider());
                    _newFileName = AudioTempFileHelper.GetNewTempFilePath();
                    AudioWriterHelper.Save(_newFileName, editTool);
                    // Only selected-range tools can report a new selection. For any other tool, or
                    // when the call returns false, _newBeginTime and _newEndTime stay at
                    // TimeSpan.Zero, so the context selection becomes zero to zero.
                    if (editTool is BaseSelectedRangeimeEditToolProvider rangeTool)
                    {
                        if (rangeTool.GetNewSelectedRange(out var begin, out var end))
                        {
                            _newBeginTime = begin;
                            _newEndTime = end;
                        }
                    }
                }
            }
            // The transaction keeps this reader open until the next Do or until Dispose.
            _newProvider = new AudioFileReader(_newFileName);
            ctx.Editor.Init(_newProvider);
            ctx.BeginTime = _newBeginTime;
            ctx.EndTime = _newEndTime;
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="ctx">事务上下文</param>
        public virtual void Undo(TransactionContext ctx)
        {
            // An Undo before any Do has no snapshot to restore, so it does nothing.
            if (string.IsNullOrWhiteSpace(_oldFileName)) return;
            _oldProvder?.Dispose();
            _oldProvder = new AudioFileReader(_oldFileName);
            ctx.Editor.Init(_oldProvder);
            // The selection returns to the range the edit was made on.
            ctx.BeginTime = this.r_beginTime;
            ctx.EndTime = this.r_endTime;

        }
        /// <summary>
        /// 是否已释放
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// 执行释放操作
        /// </summary>
        /// <param name="disposing">释放托管资源</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _newProvider?.Dispose();
                    _oldProvder?.Dispose();
                }
                disposedValue = true;
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
