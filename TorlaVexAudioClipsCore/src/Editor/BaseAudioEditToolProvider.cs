/*
 * Base for every node in the edit chain: each tool reads float samples from a SourceProvider and
 * can itself be the source of the next tool. Position, length and time properties are forwarded to
 * the source by reflection, using the calling property's name, so the source must expose a public
 * property of that name and type. Disposing a node also disposes its source, so disposing the top
 * node releases the whole chain below it.
 */
using NAudio.Wave;
using System;
using System.Runtime.CompilerServices;

namespace TorlaVex.AudioClips.Core.Editor
{
    public abstract class BaseAudioEditToolProvider : ISampleProvider, IWaveProvider, IDisposable
    {
        public abstract int Read(float[] buffer, int offset, int count);
        public abstract BaseAudioEditToolProvider Clone();

        #region 字段
        public object LockObject { get; }
        #endregion
        #region 属性
        public virtual ISampleProvider SourceProvider { get; protected set; }
        public virtual long Position
        {
            get => GetSourceProviderProperty<long>();
            set => SetSourceProviderProperty(value);
        }
        public virtual long Length
        {
            get => GetSourceProviderProperty<long>();
        }
        public virtual TimeSpan CurrentTime
        {
            get => GetSourceProviderProperty<TimeSpan>();
            set => SetSourceProviderProperty(value);
        }
        public virtual TimeSpan TotalTime
        {
            get => GetSourceProviderProperty<TimeSpan>();
        }

        public BaseAudioEditToolProvider()
        {
            LockObject = new object();
        }

        /// <summary>
        /// CallerMemberName supplies the property name, for example Position. If the source type
        /// has no such property, GetProperty returns null and the call throws.
        /// </summary>
        protected virtual T GetSourceProviderProperty<T>([CallerMemberName] string propertyName = null)
        {
            var sourcePType = SourceProvider.GetType();
            return (T)sourcePType.GetProperty(propertyName).GetValue(SourceProvider);
        }
        protected virtual void SetSourceProviderProperty<T>(T value, [CallerMemberName] string propertyName = null)
        {
            var sourceType = SourceProvider.GetType();
            sourceType.GetProperty(propertyName).SetValue(SourceProvider, value);
        }



        public virtual WaveFormat WaveFormat => SourceProvider.WaveFormat;

        /// <summary>
        /// Views the byte buffer as floats. Count and offset are divided by 4 and the float count
        /// read is multiplied back, so a request for 4096 bytes asks for 1024 floats; the byte
        /// offset must be a multiple of 4.
        /// </summary>
        public virtual int Read(byte[] buffer, int offset, int count)
        {
            //使用WaveBuffer.FloatBuffer会有溢出现象
            WaveBuffer buf = new WaveBuffer(buffer);
            int readFloat = count / 4;
            return Read(buf.FloatBuffer, offset / 4, readFloat) * 4;
        }
        /// <summary>
        /// Clones a tool chain recursively, or opens a fresh reader on the same file, so the copy
        /// has its own read position. Any other source type yields null.
        /// </summary>
        internal virtual ISampleProvider CloneSourceProvider()
        {
            if (SourceProvider is BaseAudioEditToolProvider bap)
            {
                return bap.Clone();
            }
            else if (SourceProvider is AudioFileReader reader)
            {
                return new AudioFileReader(reader.FileName);
            }
            return null;
        }

        /// <summary>
        /// 传入音频源
        /// </summary>
        /// <param name="sourceProvider"></param>
        public virtual void Init(ISampleProvider sourceProvider)
        {
            SourceProvider = sourceProvider;
        }

        public virtual void Uninit()
        {
            SourceProvider = null;
        }

        /// <summary>
        /// Converts a source byte count to the matching float byte count, rounded down to whole
        /// frames. For 32-bit float stereo both block sizes are 8, so 0.1234 s at 352800 bytes/s
        /// gives 43535 bytes, which becomes 43528.
        /// </summary>
        protected long SourceToDest(long sourceBytes)
        {
            int sourceBlockAlign = WaveFormat.BitsPerSample / 8 * WaveFormat.Channels;
            int destBlockAlign = 4 * WaveFormat.Channels;
            return destBlockAlign * (sourceBytes / sourceBlockAlign);
        }
        protected long DestToSource(long destBytes)
        {
            int sourceBlockAlign = WaveFormat.BitsPerSample / 8 * WaveFormat.Channels;
            int destBlockAlign = 4 * WaveFormat.Channels;
            return sourceBlockAlign * (destBytes / destBlockAlign);
        }
        #endregion

        #region Disposable
        private bool disposedValue;
        /// <summary>
        /// OnDispose runs before the source is disposed, so derived tools release their own streams
        /// first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    OnDispose();
                    (SourceProvider as IDisposable)?.Dispose();
                }
                disposedValue = true;
            }
        }
        protected virtual void OnDispose() { }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
