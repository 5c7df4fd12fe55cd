/*
 * Wraps one opened audio file as the head of an edit chain and records edits as transactions. The
 * file reader holds the untouched audio, and SourceProvider is the topmost edit tool; while no
 * tool is set it falls back to that reader, so reads, position and length come either from the
 * chain or from the raw file. Push, undo and redo each run against a fresh TransactionContext.
 * Each then raises NewEdit, and also SelectedRangeTimeChanged when the context comes back with
 * both a begin and an end time. Reset drops the whole chain and the history under LockObject.
 */
using NAudio.Wave;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Core.Editor.Transactions;
using System;
using System.Runtime.InteropServices;

namespace TorlaVex.AudioClips.Core.Editor
{
    public class AudioEditorProvider : BaseAudioEditToolProvider, IDisposable, IAudioEditor
    {
        #region 属性
        /// <summary>
        /// A null value in the base means no edit is applied, and the getter then yields the
        /// original reader. That is why other members compare SourceProvider with r_reader to tell
        /// the edited and unedited states apart.
        /// </summary>
        public override ISampleProvider SourceProvider { get => base.SourceProvider ?? r_reader; protected set => base.SourceProvider = value; }
        public bool CanUndo => _transStack.CanUndo;
        public bool CanRedo => _transStack.CanRedo;

        #endregion
        #region 事件
        public event EventHandler NewEdit;
        public event EventHandler<SelectedRangeTimeChangedEventArgs> SelectedRangeTimeChanged;
        private void OnNewEdit()
        {
            NewEdit?.Invoke(this, EventArgs.Empty);
        }
        private void OnSelectedRangeTimeChanged(TimeSpan beginTime, TimeSpan endTime)
        {
            SelectedRangeTimeChanged?.Invoke(this, new SelectedRangeTimeChangedEventArgs(beginTime, endTime));
        }
        #endregion
        #region 字段
        /// <summary>
        /// Disposed only in Dispose. Edit tools get their own readers on the same file name through
        /// CloneSourceProvider.
        /// </summary>
        private readonly AudioFileReader r_reader;//只用来存储数据，不参与播放
        private readonly TransactionStack _transStack = new TransactionStack();
        private bool disposedValue;

        #endregion
        #region 构造和释放
        /// <summary>
        /// .m2ts files are always converted to a temporary file first. Other files are opened
        /// directly and only converted when the reader throws a COMException; any other exception
        /// reaches the caller unchanged.
        /// </summary>
        public AudioEditorProvider(string fileName)
        {
            //不支持连续读取的格式
            if (fileName.EndsWith(".m2ts", StringComparison.OrdinalIgnoreCase))
            {
                r_reader = AudioTempFileHelper.ConvertAudio(fileName);
            }
            else
            {
                try
                {
                    r_reader = new AudioFileReader(fileName);
                }
                catch (COMException)
                {
                    //不支持的格式
                    r_reader = AudioTempFileHelper.ConvertAudio(fileName);
                }
                catch //其他异常直接抛出
                {
                    throw;
                }
            }
        }

        public override BaseAudioEditToolProvider Clone()
        {
            // The clone opens its own reader on the same file name and starts with an empty
            // history. When edits are applied, the tool chain is cloned too, so the clone plays
            // the same edited audio with an independent position.
            AudioEditorProvider clone = new AudioEditorProvider(r_reader.FileName);
            if (SourceProvider != r_reader)
            {
                clone.SourceProvider = CloneSourceProvider();
            }

            return clone;
        }

        public IAudioEditor CloneEditor()
        {
            return Clone() as AudioEditorProvider;
        }

        #endregion
        #region Read
        public override int Read(float[] buffer, int offset, int count)
        {
            return SourceProvider.Read(buffer, offset, count);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // With no edits, bytes come straight from the reader; the base path would instead
            // reinterpret the buffer as floats.
            if (SourceProvider == r_reader)
            {//使用WaveBuffer.FloatBuffer会有溢出现象
                return r_reader.Read(buffer, offset, count);
            }
            else
            {
                return base.Read(buffer, offset, count);
            }
        }

        #endregion
        #region 方法
        #region 历史
        public void PushTrans(ITransaction trans)
        {
            // The context is created per call and filled during Push. A selection change is
            // raised, after NewEdit, only when the context ends up holding both times; Undo and
            // Redo follow the same steps.
            TransactionContext context = new TransactionContext(this);
            _transStack.Push(trans, context);
            OnNewEdit();

            if (context.BeginTime.HasValue && context.EndTime.HasValue)
            {
                OnSelectedRangeTimeChanged(context.BeginTime.Value, context.EndTime.Value);
            }
        }

        public void UndoTrans()
        {
            TransactionContext context = new TransactionContext(this);
            _transStack.Undo(context);
            OnNewEdit();

            if (context.BeginTime.HasValue && context.EndTime.HasValue)
            {
                OnSelectedRangeTimeChanged(context.BeginTime.Value, context.EndTime.Value);
            }
        }

        public void RedoTrans()
        {
            TransactionContext context = new TransactionContext(this);
            _transStack.Redo(context);
            OnNewEdit();

            if (context.BeginTime.HasValue && context.EndTime.HasValue)
            {
                OnSelectedRangeTimeChanged(context.BeginTime.Value, context.EndTime.Value);
            }
        }

        /// <summary>
        /// Clearing SourceProvider inside the lock makes readers fall back to the original file
        /// before the old chain is disposed. The file reader itself is not disposed here, and
        /// history is cleared, so undo and redo are unavailable afterwards.
        /// </summary>
        public void Reset()
        {
            ISampleProvider sample;
            BaseAudioEditToolProvider ap = null;
            lock (LockObject)
            {
                sample = SourceProvider;
                SourceProvider = null;

                if (sample != r_reader && (ap = sample as BaseAudioEditToolProvider) != null)
                {
                    ap.Dispose();
                }

                ClearHistory();
            }

            OnNewEdit();
        }
        #endregion
        #region SelectedRangeTime
        /// <summary>
        /// Raises a selection change only for range-based tools that report a new range.
        /// </summary>
        private void SelectedRangeTimeHandler(BaseAudioEditToolProvider provider)
        {
            if (provider is BaseSelectedRangeimeEditToolProvider sele && sele.GetNewSelectedRange(out var begin, out var end))
            {
                OnSelectedRangeTimeChanged(begin, end);
            }
        }
        /// <summary>
        /// Returns the range of the topmost edit when it is range-based. With no edit, or with
        /// another kind of provider, both times are zero and the result is false.
        /// </summary>
        public bool GetSelectedTime(out TimeSpan begin, out TimeSpan end)
        {
            if (SourceProvider is BaseSelectedRangeimeEditToolProvider sele)
            {
                begin = sele.BeginTime;
                end = sele.EndTime;
                return true;
            }
            else
            {
                begin = TimeSpan.Zero;
                end = TimeSpan.Zero;
                return false;
            }
        }
        #endregion

        private void ClearHistory()
        {
            _transStack.Clear();
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Disposes the file reader, then the edit chain when one is set, and clears the history; a
        /// second call does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    r_reader.Dispose();

                    if (SourceProvider != r_reader)
                    {
                        (SourceProvider as IDisposable)?.Dispose();
                    }

                    ClearHistory();
                }
                disposedValue = true;
            }
        }
        #endregion
    }

    /// <summary>
    /// Immutable pair of selection times handed to SelectedRangeTimeChanged listeners.
    /// </summary>
    public class SelectedRangeTimeChangedEventArgs : EventArgs
    {
        public TimeSpan BeginTime { get; }
        public TimeSpan EndTime { get; }
        public SelectedRangeTimeChangedEventArgs(TimeSpan beginTime, TimeSpan endTime)
        {
            BeginTime = beginTime;
            EndTime = endTime;
        }
    }
}
